/*
 * Runs one actor's script as a small state machine over a shared script event player. Start stores
 * the character's network id and script id. The next Update starts that script at actor
 * activation, and later Updates tick the player until it stops running, at which point Destroy
 * runs. IsRun stays true from Start until then, and ApproachEvent and IsActivate forward to the
 * same player.
 */
using UnityEngine;

namespace Briletro
{
public class ActorScriptPlayer
{
	private enum ExecuteStateParameter
	{
		Non = 0,
		Load,
		Run,
	}
	
	private ScriptEventPlayer scriptEventPlayer;
	private ExecuteStateParameter state = ExecuteStateParameter.Non;
	private int scriptId = -1;
	private int actorId = -1;

	
	public ActorScriptPlayer(ScriptEventPlayer scriptEventPlayer)
	{
		this.scriptEventPlayer = scriptEventPlayer;
	}
	
	public void Start(Character character)
	{
		actorId = character.NetworkId;
		scriptId = character.scriptId;
		state = ExecuteStateParameter.Load;
	}
	
	public void Destroy()
	{
		// Calling Destroy a second time, or before Start, does nothing; only a loading or running
		// instance destroys the script event player.
		if(state == ExecuteStateParameter.Non)
			return;
		
		state = ExecuteStateParameter.Non;

		scriptEventPlayer.Destroy();
	}
	
	public void Update()
	{
		switch(state)
		{
		case ExecuteStateParameter.Load:  UpdateLoad();  break;
		case ExecuteStateParameter.Run:   UpdateRun();   break;
		}
	}

	public bool IsRun()
	{
		return state != ExecuteStateParameter.Non;
	}

	public int GetActorId()
	{
		return actorId;
	}
	

	private void UpdateLoad()
	{
		scriptEventPlayer.StartScript(ScriptEventType.Actor, scriptId, ScriptEventTiming.ActorActivate, actorId, 0);
		
		state = ExecuteStateParameter.Run;
	}
	
	private void UpdateRun()
	{
		scriptEventPlayer.Update();
		
		if(!scriptEventPlayer.IsRun())
		{
			Destroy();
		}
	}
	
	public void ApproachEvent(int actorId, int scriptId)
	{
		// A script id of 0 means there is no approach script, so nothing is sent.
		if(scriptId == 0)
			return;
		
		scriptEventPlayer.ExecuteActorEvent(scriptId, ScriptEventTiming.ActorApproach, actorId, 0);
	}
	
	public bool IsActivate(int actorId, int scriptId)
	{
		return scriptEventPlayer.CheckExecuteActorEvent(scriptId, ScriptEventTiming.ActorActivate, actorId, 0);
	}
}
}
