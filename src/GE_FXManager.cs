/*
 * Singleton system that spawns death-explosion effects and keeps each one in a list, so reset or
 * clearFX can destroy them all together. instance stays null until init runs, and init also clears
 * the list. spawnDeathJunk creates the exploder prefab at the dying object's position, takes over
 * that object's light, colours the particles, trails and some debris, throws the debris, then
 * records the exploder.
 */
using UnityEngine;
using System.Collections.Generic;

// manages the instantiation and destruction of any dynamic fx
public class GE_FXManager : MGCoreSystem
{
	static private GE_FXManager	_instance;

	private List<MGBaseObject>	_botGibs = new List<MGBaseObject>();

	public GE_FXManager()
	{
	}

	public override void	init()
	{
		_instance = this;

		base.init();
		reset();
	}

	static	public GE_FXManager	instance
	{
		get { return _instance; }
	}

	public override void	reset()
	{
		foreach (MGBaseObject ent in _botGibs)
		{
			ent.destruct();
		}
		_botGibs.Clear();
	}

	public	void	clearFX()
	{
		foreach (MGBaseObject ent in _botGibs)
		{
			ent.destruct();
		}
		_botGibs.Clear();

	}

	public	void	spawnDeathJunk(GE_BaseLevelObject p, Color inColor, INTERACTION_COLOR inInteractionColor)
	{
		GE_PlayerGibsExploder	exploder = createObj<GE_PlayerGibsExploder>(DSAssets.FXPrefabs.playerGibsExploder);
		
		exploder.transform.position = p.transform.position;
		// The dying object's child light is reparented to the exploder, which dims it each frame,
		// so the light outlives the object.
		Light	boom = p.gameObject.GetComponentInChildren<Light>();
		if(boom != null)
		{
			boom.intensity = 8f;
			boom.range = 150f;
			exploder.botLight = boom;
			exploder.botLight.transform.parent = exploder.transform;
		}

		if(exploder.ps != null)
		{
			exploder.ps.startColor = inColor;
			exploder.ps.Emit(100);
		}
		if(exploder.ps2 != null)
		{
			exploder.ps2.startColor = inColor;
			exploder.ps2.Emit(12);
		}

		TrailRenderer[]	rend = exploder.gameObject.GetComponentsInChildren<TrailRenderer>();
		foreach(TrailRenderer r in rend)
		{
			// Colours other than the four listed leave the trail material unchanged.
			switch(inInteractionColor)
			{
				case INTERACTION_COLOR.red:
					r.sharedMaterial = DSAssets.instance.materials.flareRed;
					break;
				case INTERACTION_COLOR.blue:
					r.sharedMaterial = DSAssets.instance.materials.flareBlue;
					break;
				case INTERACTION_COLOR.yellow:
					r.sharedMaterial = DSAssets.instance.materials.flareYellow;
					break;
				case INTERACTION_COLOR.green:
					r.sharedMaterial = DSAssets.instance.materials.flareGreen;
					break;
			}
		}

		if(exploder.clipJink != null)
		{
			Rigidbody[]	rigidbods = exploder.clipJink.GetComponentsInChildren<Rigidbody>();

			foreach(Rigidbody ent in rigidbods)
			{
				ent.AddExplosionForce(500f, exploder.clipJink.transform.position, 5f);
				ent.AddTorque(MathLib.rsplit * 2500f, MathLib.rsplit * 2500f, MathLib.rsplit * 2500f);
				// Roughly a quarter of the rigidbodies, picked at random, get their mesh tinted,
				// and only if they have a MeshFilter.
				if(Random.value > .75f)
				{
					MeshFilter	mf = ent.gameObject.GetComponent<MeshFilter>();
					if(mf != null)
					{
						MGMeshUtil.setMeshColor(ent.gameObject, inColor);
					}
				}
			}
		}
		_botGibs.Add(exploder);
	}

	public override void	Update()
	{
	}
}
