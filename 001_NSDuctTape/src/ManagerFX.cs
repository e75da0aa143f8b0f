/*
 * Pools particle effects per effect type, so an effect that has finished is reused instead of
 * cloned again. Start builds the _ManagerFX holder and an FX camera at depth 10 that renders only
 * the particle layer. It depends on _ManagerCore.tr, ManagerObject.trCameras and
 * ManagerLayer.particle already being set. Load instantiates an inactive prefab from Resources but
 * does not touch `library`, which is where Duplicate reads each key's source. Every Add ends in
 * Duplicate, which either reuses a finished instance from `all` or clones a new one under the
 * type's parent, then restarts it at the given position.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One pooled effect; `dt` records when it was last loaded or started, and Duplicate skips
/// instances started less than a second ago.
/// </summary>
public class FX
{
	//------------------------------------------
	public string				key;
	public GameObject			go;
	public Transform			tr;
	public ParticleSystem		ps;
	public System.DateTime	dt;
}

public class ManagerFX : MonoBehaviour
{
	//------------------------------------------------------------------------
	#region variables
	//------------------------------------------------------------------------
		
	public static bool				startDone;
	
	private static string 	prefix = "FX";
	


	public static Dictionary<DataFX.content,FX> 						library;
	public static Dictionary<DataFX.content,List<FX>> 					all;
	private static Dictionary<DataFX.content,Transform> 				allParents;
	
	private static Transform					trSource;
	public  static GameObject 					goStock;
	private static Transform					trStock;
	public  static GameObject					goCamera;
	public  static Transform					trCamera;
	public  static Camera						_camera;
	
	#endregion
	//------------------------------------------------------------------------
	
	
	
	
	
	
	
	
	
	//------------------------------------------------------------------------------------------------
	//
	// Ces méthodes gèrent le démarrage et le chargement du Game
	//
	//------------------------------------------------------------------------------------------------
	
	public static void Start()
	{
		library		= new Dictionary<DataFX.content,FX>();
		all			= new Dictionary<DataFX.content,List<FX>>();
		allParents	= new Dictionary<DataFX.content,Transform>();
		
		goStock				= new GameObject("_ManagerFX");
		trStock				= goStock.transform;
		trStock.parent		= _ManagerCore.tr;
		
		trSource			= new GameObject("_Source").transform;
		trSource.parent		= trStock;
		
		
		goCamera			= ManagerCamera.New("FX",10,ManagerLayer.particle);
		trCamera			= goCamera.transform;
		_camera				= goCamera.GetComponent<Camera>();
		
		
		
		startDone = true;
	}
	
	
	
	
	//------------------------------------------------------------------------------------------------
	#region Load an FX and create a Particle Clone
	//------------------------------------------------------------------------------------------------

	public static FX Load(string name)
	{

		// The path is FX/FX_name, so Load("Hit") reads FX/FX_Hit.
		GameObject fxClip	= Resources.Load(prefix + "/" + prefix + "_" + name) as GameObject;
		FX fx				= null;
	
		if(fxClip)
		{	
			// Load resource
			fx =
				new FX
					{ 	
						key	= name,
						go	= Instantiate(Resources.Load(prefix + "/" + prefix + "_" + name)) as GameObject
					};
			// Renaming drops the (Clone) suffix that Instantiate adds.
			fx.go.name	= prefix + "_" + name;
			
			fx.tr		= fx.go.transform;
			fx.tr.parent	= trSource;

			fx.ps	  	= fx.go.GetComponent<ParticleSystem>();

			fx.dt   	= System.DateTime.Now;

			// The template is deactivated so it never plays itself; Duplicate activates each
			// clone, since clones of an inactive object start inactive.
			fx.go.SetActive(false);
		}
		else
		{
			Debug.LogError("@FX Designer : '" + name + "' >> FX resource not found;");
		}
		
		return fx;
	}
	
	//------------------------------------------------------------------------------------------------
	public static FX Add(DataFX.content key,GameObject go)
	{
		// go as gameobject
		if(go) foreach(Transform child in go.transform) go = child.gameObject;
		else Debug.LogWarning("ManagerFX.Add(" + go + ") ----> What ?? ");
		
		// have a position	
		if(go) return Add(key,go.transform.position);
		else return Add(key,Vector3.zero);
	}
	
	public static FX Add(DataFX.content key,Vector3 position,Vector3 eulerAngles)
	{
		FX fx			= Duplicate(key,position);
		// The rotation is set after Duplicate has already placed and started the effect.
		fx.tr.eulerAngles	= eulerAngles;
		return	fx;
	}
	
	public static FX Add(DataFX.content key,Vector3 position)
	{
		return	Duplicate(key,position);
	}
	
	
	
	
	//------------------------------------------------------------------------------------------------
	private static FX Duplicate(DataFX.content key,Vector3 position)
	{
		FX fx = null;
		
		// is there an object dead or terminated in the parent ?
		Transform parent;
		
		
		if(all.ContainsKey(key))
		{
			// search for an existing instance
			foreach(FX fxR in all[key])
			{
				// Instances started within the last second are passed over, whatever their
				// particle state.
				if(fxR.dt > System.DateTime.Now.AddSeconds(-1)) continue;
				
				// detection instances sleep ( particle não está tocando && não pausou && não tive ps.time == ps.duration && não existe particulas vivas em memoria)
				if(	fxR.ps!=null && !fxR.ps.isPlaying && !fxR.ps.isPaused && fxR.ps.time == fxR.ps.duration && !fxR.ps.IsAlive(true))
				{
					// key
					fx = fxR;
					break;
				}
			}
		}
		else
		{
			// The first use of a key creates its parent object and an empty list.
			parent					= new GameObject(key.ToString()).transform;
			parent.parent			= trStock;
	
			allParents.Add(key,parent);
			all.Add(key, new List<FX>());
		}
		
		
		
		
		
		
		// create a new instance
		if(fx == null)
		{
			
			 
			// library[key] has no fallback here: a key that was never put in the library throws
			// KeyNotFoundException.
			fx =
				new FX 
					{
						key	= library[key].key,
						go = Instantiate(library[key].go) as GameObject		// clone a library FX
					};
			 
			
			
			// The name counts the instances that already exist, so the third clone of a source
			// named FX_Hit becomes "2-FX_Hit".
			fx.go.name			= (all[key].Count + "-" + library[key].go.name);
		
			fx.tr 					= fx.go.transform;
			fx.tr.parent			= allParents[key];
	
			fx.ps 					= fx.go.GetComponent<ParticleSystem>();

			// ajout
			all[key].Add(fx);
		}
		
		
		// set active
		fx.go.SetActive(true);
		fx.tr.position		= position;
		
		// play animation
		fx.ps.Stop();
		// Because Stop runs just before, Play restarts a reused instance from the beginning
		// instead of resuming it.
		fx.ps.Play();
		
		// update time
		fx.dt	= System.DateTime.Now;

		return fx;
	}
	#endregion
	//------------------------------------------------------------------------------------------------
	
	
	
}
