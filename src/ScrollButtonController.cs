using UnityEngine;
using UnityEngine.UI;

public class ScrollButtonController : MonoBehaviour {
	private Animator _anim;
	/// <summary>
	/// The Animator is fetched on first use, so show and hide work even before Start runs.
	/// </summary>
	private Animator anim {
		get {
			if(_anim == null) {
				_anim = GetComponent<Animator>();
			}
			
			return _anim;
		}
	}

	// Start is called before the first frame update
	void Start () {

	}

	public void show () {
		anim.SetBool("show", true);
	}

	public void hide () {
		anim.SetBool("show", false);
	}
}
