/*
 * At startup, enables either the post-effect camera and its two effect components or NoDof_Camera,
 * chosen by dofActive.
 */
using UnityEngine;

public class SetDoF : MonoBehaviour {

	public IOSPostEffects PostEffect;
	public IOSPostEffectsFinalBlit PostEffect_Bilt;
	public Camera PostEffect_Camera;
	public Camera NoDof_Camera;

	public bool dofActive;

	// Use this for initialization
	void Awake () {
		SetDof (dofActive);

	}

	void SetDof( bool state){
		PostEffect.enabled = state;
		PostEffect_Bilt.enabled = state;
		PostEffect_Camera.enabled = state;
		// The opposite state keeps just one of the two cameras enabled.
		NoDof_Camera.enabled = !state;
	}
}
