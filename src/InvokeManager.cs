/*
 * Runs actions once after a real-time delay. The first InvokeWithDelay built creates a persistent
 * game object carrying this component, along with the shared list. Every entry adds itself to that
 * list, the component polls it each frame, and each due entry runs its action and disposes itself
 * out of the list.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class InvokeManager : DisposableMonoBehaviour
{	
	private static GameObject sharedObject;
	private static List<InvokeWithDelay> invokeList;
	
	public class InvokeWithDelay : IDisposable
	{
		private Action mExecuteAction;
		private float mExecuteTime;
		private bool alreadyDisposed;
		
		public InvokeWithDelay( Action executeAction, float executeDelay )
		{
			if( sharedObject == null )
			{
				sharedObject = new GameObject("InvokeWithDelay");
				DontDestroyOnLoad(sharedObject);
				sharedObject.AddComponent<InvokeManager>();
				invokeList = new List<InvokeWithDelay>();
			}
			
			mExecuteAction = executeAction;
			// The delay is measured in real time, so Time.timeScale does not stretch or pause it.
			mExecuteTime = Time.realtimeSinceStartup + executeDelay;
			
			invokeList.Add(this);
		}
		
		public bool Update()
		{
			if( Time.realtimeSinceStartup >= mExecuteTime )
			{
				GenericUtils.TryInvoke( mExecuteAction );
				Dispose ();
				return true;
			}
			return false;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool isDisposing)
		{ 
			if(alreadyDisposed)
			{
				return;
			}

			if(invokeList != null)
			{
				invokeList.Remove (this);
			}
			
			alreadyDisposed = true;
		} 
		
		~InvokeWithDelay() 
		{ 
			Dispose(false); 
		}
	}
	
	private void Update()
	{
		// This loop walks a copy because due entries remove themselves from invokeList while it
		// runs.
		foreach( InvokeWithDelay d in invokeList.ToArray() )
		{
			d.Update();
		}
	}
}
