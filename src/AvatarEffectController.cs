/*
 * Keeps a list of effects attached to an avatar. Each Update moves every effect to follow its
 * parent Transform, and other calls apply scale, layer, sort order and alpha to all of them.
 * Adding an effect or calling SetVisible leaves effects cleared, paused and inactive. A
 * pending-play flag then makes the next Update unpause and activate every effect, after their
 * positions have been refreshed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Briletro {

public class AvatarEffectController
{
	bool delayedPlay = false;
	
	class AvatarEffectUpdateInfo {
		public IEffect effect;
		public Transform parent;
		public Vector3 basePosition;
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 scale;
	}
	List<AvatarEffectUpdateInfo> avatarEffectList = new List<AvatarEffectUpdateInfo>();

	bool enabled = true;
	bool visible = true;
	



	public AvatarEffectController()
	{
	}
	
	public void AddAvatarEffect(IResource effectRes, Transform parent, Vector3 position, Quaternion rotation, Vector3 scale)
	{
		var obj = EffectManager.CreateEffect(effectRes.GetResource());
		// The effect survives scene loads, so it has to be released through Destroy.
		GameObject.DontDestroyOnLoad(obj);
		
		AvatarEffectUpdateInfo info = new AvatarEffectUpdateInfo();
		info.effect = obj;
		info.parent = parent;
		info.basePosition = position;
		info.position = position;
		info.rotation = rotation;
		info.scale = scale;
		
		avatarEffectList.Add(info);

		info.effect.Clear();
		info.effect.Pause(true);
		info.effect.SetActive(false);
		
		// While hidden, a new effect stays inactive until SetVisible(true).
		if(visible) {
			delayedPlay = true;
		}
	}

	public void Destroy()
	{
		for(int i = avatarEffectList.Count-1; i >= 0; --i) {
			var avatarEffect = avatarEffectList[i];
			EffectManager.DestroyEffect(avatarEffect.effect);
		}
		avatarEffectList.Clear();
	}
	
	public void Update()
	{
		for(int i = avatarEffectList.Count-1; i >= 0; --i) {
			var effect = avatarEffectList[i];
			
			SkillScriptUtil.FollowEffect(effect.effect.selfTransform, effect.parent, effect.position, effect.rotation);
		}
		
		if(delayedPlay) {
			delayedPlay = false;
			for(int i = avatarEffectList.Count-1; i >= 0; --i) {
				IEffect effect = avatarEffectList[i].effect;
				
				effect.Pause(false);
				effect.SetActive(true);
			}
		}
	}
	
	public void SetEnabled(bool b)
	{
		enabled = b;
	}
	
	public bool IsEnabled()
	{
		return enabled;
	}
	
	/// <summary>
	/// Both showing and hiding reset every effect first; showing also sets the pending-play flag,
	/// so the next Update restarts the effects from a cleared state.
	/// </summary>
	public void SetVisible(bool b)
	{
		visible = b;
		delayedPlay = b;
		
		for(int i = avatarEffectList.Count-1; i >= 0; --i) {
			IEffect effect = avatarEffectList[i].effect;
			
			effect.Clear();
			effect.Pause(true);
			effect.SetActive(false);
		}
	}
	
	public void SetScale(float s)
	{
		for(int i = avatarEffectList.Count-1; i >= 0; --i) {
			AvatarEffectUpdateInfo avatarEffect = avatarEffectList[i];
			// Scaling always starts from the stored base offset and scale, so calls do not
			// compound: SetScale(2) then SetScale(3) leaves the offset at three times the base.
			avatarEffect.position = avatarEffect.basePosition * s;
			avatarEffect.effect.SetScale(avatarEffect.scale * s);
		}
	}
	
	public void SetLayer(int layer)
	{
		// Any layer other than 5 is replaced with 12 before it is applied.
		if(layer != 5) {
			layer = 12;
		}
		for(int i = avatarEffectList.Count-1; i >= 0; --i) {
			avatarEffectList[i].effect.SetLayer(layer);
		}
	}
	
	public void SetOrderInLayer(int order)
	{
		for(int i = avatarEffectList.Count-1; i >= 0; --i) {
			avatarEffectList[i].effect.SetOrderInLayer(order);
		}
	}

	public void SetAlphaEnabled(bool b)
	{
		for(int i = avatarEffectList.Count-1; i >= 0; --i) {
			avatarEffectList[i].effect.SetAlphaEnabled(b);
		}
	}
	
}

} // namespace Briletro
