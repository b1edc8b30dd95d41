/*
 * Runs named, timed steps set up in the inspector. Each ST_PROGRESS names a parameterless method,
 * called by reflection on a target GameObject or on one of its components. The call happens either
 * before or after a wait of playTime seconds, as whenFuncCall chooses. startEvent picks the entry
 * by name and runs contentPlay as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class eventProgressManager : MonoBehaviour
{
	[System.Serializable]
	public class ST_PROGRESS{
		public enum E_CALLTYPE{
			START,
			END,
		}

		public string contentName;
		public string callFunc;
		public float playTime;
		public E_CALLTYPE whenFuncCall;
		public GameObject targetObject;
		public string tObjectComponent;
	}

	[SerializeField]
	public ST_PROGRESS[] content;

	public void startEvent( string contentName ){

		ST_PROGRESS content = new ST_PROGRESS();

		for( int i = 0; i< this.content.Length; i ++ )
		{
			// The last entry with a matching name wins; with no match the new, empty ST_PROGRESS
			// is played.
			if( this.content[i].contentName == contentName ){
				content = this.content[i];
			}
		}

		StartCoroutine( "contentPlay", content );
	}

	private IEnumerator contentPlay( ST_PROGRESS st )
	{
		float timer = 0.0f;
		Component component = null;
		System.Reflection.MethodInfo funcInfo;

		// A non-empty component name makes the method be looked up on that component's type;
		// otherwise it is looked up on the GameObject type.
		if( st.tObjectComponent != string.Empty ){
			component = st.targetObject.GetComponent( st.tObjectComponent );
			funcInfo = component.GetType().GetMethod( st.callFunc );

		}else{

			funcInfo = st.targetObject.GetType().GetMethod( st.callFunc );

		}

		if( st.whenFuncCall == ST_PROGRESS.E_CALLTYPE.START )
		{
			if( component != null ){
				funcInfo.Invoke( component, null );
			}else{
				funcInfo.Invoke( st.targetObject, null );
			}

		}

		// Frame time is added before the check, so a playTime shorter than one frame ends the wait
		// without yielding.
		while ( true ){
			timer += Time.deltaTime;
			if( timer > st.playTime ){ break; }
			yield return null;
		}

		if( st.whenFuncCall == ST_PROGRESS.E_CALLTYPE.END )
		{
			if( component != null ){
				funcInfo.Invoke( component, null );
			}else{
				funcInfo.Invoke( st.targetObject, null );
			}
		}
	}

}
