using UnityEngine;

// the game's object containers on the engine stand-in's frame loop
public class ObjectTests
{
	class Counted : MGBaseObject
	{
		public int inits, secondaryInits;
		public override void init() { inits++; }
		public override void secondaryInit() { secondaryInits++; }
	}

	static MGObjectContainer Container()
	{
		StandIn.Reset();
		return new GameObject("container").AddComponent<MGObjectContainer>();
	}

	[Fact]
	public void CreatedObjectsGetSecondaryInitOnTheNextUpdateOnce()
	{
		MGObjectContainer container = Container();
		Counted obj = container.createObj<Counted>();
		Assert.Equal(1, obj.inits);
		Assert.Equal(0, obj.secondaryInits);
		Assert.Same(container.transform, obj.transform.parent);
		StandIn.RunFrame(1f / 60f);
		StandIn.RunFrame(1f / 60f);
		Assert.Equal(1, obj.secondaryInits);
	}

	[Fact]
	public void DestructOfAParentDestructsItsChildren()
	{
		MGObjectContainer parent = Container().createObj<MGObjectContainer>("parent");
		MGBaseObject child = parent.createObj("child");
		parent.destruct();
		Assert.True(child != null);
		StandIn.RunFrame(1f / 60f);
		Assert.True(child == null);
		Assert.True(parent == null);
	}
}
