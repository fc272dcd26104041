// Stand-in for the Unity engine's UnityEngine.MonoBehaviour and its yield instructions: coroutines run on the frame
// loop (PlayerLoop).
using System.Collections;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		internal bool mStarted;
		internal bool mEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal object Waiting;
		internal float WaitUntil;
		internal bool Done;
		internal bool AtEndOfFrame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Nothing here updates these fields. In Unity the engine updates isDone and progress, and
		/// callers can only read them.
		/// </summary>
		public bool isDone;
		public float progress;
		public int priority;
		public bool allowSceneActivation = true;
	}
}
