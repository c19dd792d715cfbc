/*
 * Handles touch through a state machine that runs each frame. It waits for a touch, then holds it
 * with an automatic or single-shot state chosen from the weapon type. States call Fire and
 * TouchFinished, which raise the events GameController listens to.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
public class InputManager : SingletonManager<InputManager>
{
	private InputState _holdingTouch;
	private InputState _currentState;

	/// <summary>
	/// Nullable so that a weapon type never set is told apart from false and makes Initialize fail.
	/// </summary>
	public bool? WeaponIsAutomatic;
	private InputWaitingForTouch _waitingForTouchState = new InputWaitingForTouch();
	public UnityEvent FireEvent;
	public UnityEvent TouchFinishedEvent;

	public int FingerId;

	public override bool Initialize()
	{
		if (WeaponIsAutomatic != null)
		{
			if (WeaponIsAutomatic == true)
			{
				_holdingTouch = new InputHoldingAutomatic();
			}
			else
			{
				_holdingTouch = new InputHoldingNonautomatic();
			}
			_currentState = _waitingForTouchState;
			FireEvent = new UnityEvent();
			TouchFinishedEvent = new UnityEvent();
			return true;
		}
		else
		{
			LogMessage("Failed to init inpur manager. Missing information about weapon shooting type");
			return false;
		}
	}

	public override void Reset()
	{
		_currentState = _waitingForTouchState;
	}

	private void Update()
	{
		_currentState.Action(this);
	}

	public void TouchStarted(int fingerId)
	{
		FingerId = fingerId;
		_currentState = _holdingTouch;
	}

	public void Fire()
	{
		FireEvent.Invoke();
	}

	public void TouchFinished()
	{
		// The state is switched back before the event is raised, so listeners see input already
		// waiting for a new touch.
		_currentState = _waitingForTouchState;
		TouchFinishedEvent.Invoke();
	}

	public override void FinalizeManager()
	{
		FireEvent.RemoveAllListeners();
		TouchFinishedEvent.RemoveAllListeners();
		base.FinalizeManager();
	}
}
