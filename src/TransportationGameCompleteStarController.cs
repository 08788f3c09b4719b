/*
 * Mirrors a won flag into the Animator's won bool. Start pushes the stored flag again, and setWon
 * updates both the flag and the Animator.
 */
using UnityEngine;

public class TransportationGameCompleteStarController : MonoBehaviour {
    private Animator _anim;

    private bool won;

    private Animator anim {
        get {
            if (_anim == null) {
                _anim = GetComponent<Animator>();
            }
            return _anim;
        }
    }

    void Start() {
        anim.SetBool("won", won);
    }

    public void setWon(bool won) {
        this.won = won;
        anim.SetBool("won",won);
    }
}
