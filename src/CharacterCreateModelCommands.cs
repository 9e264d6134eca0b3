/*
 * Two commands drive the character-creation model's face. The blink command advances eye blinking
 * by the frame time on each Update. The emotion command plays animation group 1 with blink looping
 * turned off, and ends as soon as a different group is playing.
 */
using UnityEngine;

namespace Briletro
{
public class CharacterCreateEyeBlinkCommand : ICommand
{

	private CharacterCreateModel _model;

	public CharacterCreateEyeBlinkCommand(CharacterCreateModel model)
	{
		_model = model;
	}

	public override void Update()
	{
		_model.modelObject.humanFacialAnimation.UpdateEyeBlink(Time.deltaTime);
	}
}


public class CharacterCreatePlayEmotionCommand : ICommand
{

	private CharacterCreateModel _model;
	private int _playingGroupId;

	public CharacterCreatePlayEmotionCommand(CharacterCreateModel model)
	{
		_model = model;
		_model.modelObject.GetAnimation().PlayAnimGroup(_model.animationGroups[1]);
		_playingGroupId = _model.animationGroups[1];
		_model.modelObject.humanFacialAnimation.SetEyeBlinkLoop(false);
	}

	public override void Update()
	{
		// Any change of the playing group ends the command, whether the emotion finished or
		// another group was started. Clearing the model's command slot and turning blink looping
		// back on both happen before Stop.
		if (_playingGroupId != _model.modelObject.GetAnimation().GetPlayingGroupId())
		{
			_model.command = null;
			_model.modelObject.humanFacialAnimation.SetEyeBlinkLoop(true);
			Stop();
		}
	}
}

}
