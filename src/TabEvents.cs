using UnityEngine;

/// <summary>
/// Lets other code raise OnTabEnter by calling Enter.
/// </summary>
public class TabEvents : MonoBehaviour {
	public delegate void TabEnterDelegate();
	public event TabEnterDelegate OnTabEnter;

	private void Start() {

	}

	private void Update() {
		
	}

	public void Enter() {
		// Does nothing when there are no subscribers.
		if(OnTabEnter != null) OnTabEnter();
	}
}
