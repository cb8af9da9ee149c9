/*
 * Provides one persistent component per type T. Instance finds or creates a GameObject named after
 * T and adds T if it is missing, while Awake makes any later copy remove itself. ReleaseInstance
 * destroys the object and clears both statics, so a later Instance call builds a fresh one.
 */
using UnityEngine;

namespace Talmeria.Up {
public class Singleton<T> : UpBehaviour where T : UpBehaviour
{
	protected static T instance_;
	private bool isReleased;

	private static GameObject baseGameObject_ = null;

	public static T Instance{
		get {
			if ( null == instance_ ) {
				Create();
			}
			return instance_;
		}
	}

	public static void Create()
	{
		if ( null == instance_ ) {
			string	name = typeof(T).Name;
			baseGameObject_ = GameObject.Find( name );

			if( null == baseGameObject_ ) {
				baseGameObject_ = new GameObject( name );
			}

			instance_ = baseGameObject_.GetComponent<T>();
			if ( null == instance_ )  {
				instance_ = baseGameObject_.AddComponent<T>();
				DontDestroyOnLoad( instance_ );
			}
		}
	}
	
	public static bool CheckInstance() 
	{
		if( instance_ == null )
			return false;
				
		return true;
	}

	protected virtual void Awake() 
	{
		if( null != instance_ && instance_ != this ) {
			// Two components means only the Transform and this duplicate, so the whole object
			// goes. Otherwise only this component is removed and the others stay intact.
			if( GetComponents( typeof(Component) ).Length == 2 )
				GameObject.Destroy( gameObject );
			else
				GameObject.Destroy( this );
			return;
		}

		instance_ = this as T;
		DontDestroyOnLoad( instance_ );
	}

	public virtual void ReleaseInstance() 
	{
		isReleased = true;

		if( null != baseGameObject_ )
			Destroy( baseGameObject_ );
		else
			Destroy( instance_ );
		
		instance_ = null;
		baseGameObject_ = null;
	}

	protected void OnDestroy()
	{
		// isReleased stops ReleaseInstance running twice when its own Destroy call triggers
		// OnDestroy.
		if ( instance_ == this && isReleased == false )
			ReleaseInstance();
	}

	protected _COMP RegistComponent<_COMP>() where _COMP : Component
	{
		_COMP comp = gameObject.GetComponent<_COMP>();

		if( comp == null )
			comp = gameObject.AddComponent<_COMP>();

		return comp;
	}
}
} // namespace Talmeria.Up
