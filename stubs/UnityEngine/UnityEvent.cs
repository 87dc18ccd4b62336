// Stand-in for Unity's UnityEvent: listeners added in code, called in order by Invoke.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0, T1>(T0 aArg0, T1 aArg1);

	public class UnityEvent
	{
		UnityAction mListeners;
		public void AddListener(UnityAction aCall) { mListeners += aCall; }
		public void Invoke() { mListeners?.Invoke(); }
	}
}
