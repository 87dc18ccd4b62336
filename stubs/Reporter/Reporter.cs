// Stand-in for the in-game log viewer's Reporter component. There is no viewer window here, so
// it keeps no lines of its own and clear has nothing to empty; the logs still go to the console.
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public void clear()
	{
	}
}
