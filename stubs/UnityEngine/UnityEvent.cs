// Stand-in for Unity's UnityEvent: its listeners would be set in scene data, which is not here,
// so Invoke has none to call.
namespace UnityEngine.Events
{
	public delegate void UnityAction<T0, T1>(T0 aArg0, T1 aArg1);

	public class UnityEvent
	{
		public void Invoke() { }
	}
}
