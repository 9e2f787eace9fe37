using UnityEngine;

// the game's object containers on the engine stand-in's frame loop
public class ObjectTests
{
	/// <summary>
	/// Counts calls to the two init hooks so tests can tell when each one runs and how often.
	/// </summary>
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
		// init runs inside createObj while secondaryInit is deferred; two frames later it has run
		// exactly once.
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
		// Destruction is deferred to the frame loop, so the child still compares non-null here.
		// Once a frame has run, both child and parent compare equal to null, as destroyed engine
		// objects do.
		Assert.True(child != null);
		StandIn.RunFrame(1f / 60f);
		Assert.True(child == null);
		Assert.True(parent == null);
	}

	// a small atlas: a 32x16 icon, a two-frame "pad" next to a "pad_Off" sprite, a three-frame "pad_Glow"
	static void Atlas()
	{
		StandIn.Reset();
		MGAtlasLoader.clearExistingData();
		// Every animation sprite shares one 16x16 cell, since only their names matter for frame
		// grouping.
		string xml = "<TextureAtlas imagePath=\"objAtlas.png\"><SubTexture name=\"icon\" x=\"0\" y=\"0\" width=\"32\" height=\"16\"/>";
		foreach (string name in new[] { "pad_f0001", "pad_f0002", "pad_Off", "pad_Glow_f0001", "pad_Glow_f0002", "pad_Glow_f0003" })
		{
			xml += "<SubTexture name=\"" + name + "\" x=\"0\" y=\"16\" width=\"16\" height=\"16\"/>";
		}
		Resources.Register("atlas/objAtlasXml", new TextAsset(xml + "</TextureAtlas>"));
		// Loads the registered "atlas/objAtlasXml" resource as a 64x64 sheet.
		MGAtlasLoader.loadSheet("atlas/", "objAtlasXml", null, 64, 64);
	}

	[Fact]
	public void ScaledObjectsAndSpritesReadBackTheirSize()
	{
		Atlas();
		MGBaseObject obj = new GameObject("scaled").AddComponent<MGBaseObject>();
		obj.transform.localScale = new Vector3(2f, 3f, 1f);
		obj.w = 10f;
		obj.h = 6f;
		// w and h read back in scaled units, while baseW and baseH divide by the scale: 10 / 2 = 5
		// and 6 / 3 = 2.
		Assert.Equal(new[] { 10f, 6f, 5f, 2f }, new[] { obj.w, obj.h, obj.baseW, obj.baseH });

		obj.initSprite("icon");
		// Under scale (2, 3) the 32x16 icon reads as 64x48, and w2 and h2 are the halves, 32 and
		// 24. The object's base size becomes the unscaled sprite size.
		Assert.Equal(new[] { 64f, 48f, 32f, 24f }, new[] { obj.sprite.w, obj.sprite.h, obj.sprite.w2, obj.sprite.h2 });
		Assert.Equal(new[] { 64f, 48f, 32f, 16f }, new[] { obj.w, obj.h, obj.baseW, obj.baseH });
	}

	[Fact]
	public void AnimationFramesAreTheSpritesNamedAfterTheBaseName()
	{
		Atlas();
		// Names ending in _fNNNN are frames of their base name, so "pad" has two frames and
		// neither "pad_Off" nor the "pad_Glow" frames count toward it.
		Assert.Equal(2f, MGAtlasLoader.getSpriteNamed("pad").totalFrames);
		Assert.Equal(3f, MGAtlasLoader.getSpriteNamed("pad_Glow").totalFrames);
	}

	[Fact]
	public void ReleasedPooledObjectsAreHiddenUntilTakenAgain()
	{
		MGObjectContainer container = Container();
		MGBaseObject obj = container.createObj("pooled");
		// Key 3 selects the pool. Calling destruct on a pooled object deactivates it and returns
		// it to that pool instead of destroying it.
		container.poolObject(obj, 3);
		Assert.Same(obj, container.getAvailablePooledObject<MGBaseObject>(3));
		Assert.True(obj.gameObject.activeSelf);
		obj.destruct();
		Assert.False(obj.gameObject.activeSelf);
		Assert.Equal(1, container.numAvailableInPool(3));
		Assert.Same(obj, container.getAvailablePooledObject<MGBaseObject>(3));
		Assert.True(obj.gameObject.activeSelf);
	}

	[Fact]
	public void UIAnimationsRunToTheirEndAndRestartAfterRemoval()
	{
		MGUIObject obj = Container().createObj<MGUIObject>();
		obj.addScaleAnimation(Vector3.zero, 0.25f);
		// Scale starts near zero and grows toward one. 30 frames make 0.5 s, twice the 0.25 s
		// duration, so the animation has finished.
		Assert.True(obj.sx < 0.5f);
		for (int i = 0; i < 30; i++) StandIn.RunFrame(1f / 60f);
		Assert.Equal(Vector3.one, obj.transform.localScale);
		Assert.False(obj.hasActiveAnimations);

		obj.addAnimationStep(new Vector3(100f, 0f, 0f), 1f);
		for (int i = 0; i < 40; i++) StandIn.RunFrame(1f / 60f);
		obj.removeAnimation();
		// After 40 of the step's 60 frames it is stopped partway toward x = 100.
		float stoppedAt = obj.lx;
		obj.addAnimationStep(Vector3.zero, 1f, 0.5f);
		Assert.Equal(stoppedAt, obj.lx);
		// 45 frames make 0.75 s. With a third argument of 0.5, the new step has moved lx back some
		// of the way to zero, but not all of it.
		for (int i = 0; i < 45; i++) StandIn.RunFrame(1f / 60f);
		Assert.InRange(obj.lx, 1f, stoppedAt - 1f);
	}

	[Fact]
	public void TextFieldsKeepTheirSettingsAcrossRebuilds()
	{
		TMPro.TMP_FontAsset font = new TMPro.TMP_FontAsset();
		MGTextField text = Container().createText("", 20f, MGTextField.hAlign.left, MGTextField.vAlign.top, Color.red, font);
		text.setString("READY");
		// Line spacing starts at 0, and the left and top pair maps to TopLeft.
		Assert.Equal(new[] { 20f, 0f }, new[] { text.tmpObj.fontSize, text.tmpObj.lineSpacing });
		Assert.Equal(TMPro.TextAlignmentOptions.TopLeft, text.tmpObj.alignment);
		Assert.Equal(Color.red, text.tmpObj.color);

		text.setLineSpacing(15f);
		text.setTextSize(30f);
		text.setString("STEADY");
		// Size and spacing set between two strings survive the next setString.
		Assert.Equal(new[] { 30f, 15f }, new[] { text.tmpObj.fontSize, text.tmpObj.lineSpacing });

		text.build("STEADY", MGTextField.hAlign.right, MGTextField.vAlign.center, 40f, font);
		Assert.Equal(40f, text.tmpObj.fontSize);
		// build replaces the size and the alignment, and right with center maps to MidlineRight.
		Assert.Equal(TMPro.TextAlignmentOptions.MidlineRight, text.tmpObj.alignment);

		text.setString("GO", true);
		text.setString("STEADY");
		// Calling setString with the flag set does not stop a later plain setString from applying
		// new text.
		Assert.Equal("STEADY", text.tmpObj.text);
	}

	[Fact]
	public void SliderWithoutSaveKeySpansItsLabelAndMovesItsHandleOnItsBase()
	{
		GameFixture.Boot();
		MGUIScreenBase screen = GameFixture.Screen;
		MGSliderBar slider = screen.createObj<MGSliderBar>();
		slider.setParentUIScreen(screen);
		// The range is 0 to 10 with no save key, and the long label makes the slider wider than
		// its base.
		slider.setup("gRectOutline", "gSkullIcon", 0f, 10f, 2.5f, 1f, false, null, null, null, "MUSIC VOLUME IN EVERY ROOM");
		Assert.True(slider.sliderLabel.w > slider.sliderBase.w);
		Assert.True(slider.w > slider.sliderBase.w);

		slider.x = 300f;
		// 10 is the maximum, so after the move to x = 300 the handle's right edge matches the
		// base's to three decimals.
		slider.val = 10f;
		Assert.Equal(slider.sliderBase.borderRight, slider.sliderHandle.borderRight, 3);
		// Even without a save key, save must complete without throwing.
		slider.save();
	}
}
