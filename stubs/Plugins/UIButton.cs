// Stand-in for EZ GUI's UIButton and UIStateToggleBtn (state only, nothing drawn).
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }
	CONTROL_STATE m_state;

	public CONTROL_STATE controlState { get { return m_state; } }

	public override bool controlIsEnabled
	{
		get { return m_enabled; }
		set {
			m_enabled = value;
			if (!value) m_state = CONTROL_STATE.DISABLED;
			else if (m_state == CONTROL_STATE.DISABLED) m_state = CONTROL_STATE.NORMAL;
		}
	}

	// DISABLED also turns the control off, any other state turns it on
	public void SetControlState(CONTROL_STATE s)
	{
		m_state = s;
		m_enabled = s != CONTROL_STATE.DISABLED;
	}

	protected override void Respond(POINTER_INFO.INPUT_EVENT evt)
	{
		switch (evt) {
		case POINTER_INFO.INPUT_EVENT.MOVE:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP: m_state = CONTROL_STATE.OVER; break;
		case POINTER_INFO.INPUT_EVENT.PRESS:
		case POINTER_INFO.INPUT_EVENT.DRAG: m_state = CONTROL_STATE.ACTIVE; break;
		case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
		case POINTER_INFO.INPUT_EVENT.RELEASE_OFF: m_state = CONTROL_STATE.NORMAL; break;
		}
	}
}

// a button cycling through its States (by name); a tap moves to the next state before the delegates hear of it
public class UIStateToggleBtn : AutoSpriteControlBase
{
	int m_stateNum;

	public string StateName { get { return m_stateNum < States.Length ? States[m_stateNum].name : ""; } }

	public void SetToggleState(int s) { m_stateNum = s; }

	protected override void Respond(POINTER_INFO.INPUT_EVENT evt)
	{
		if (evt == POINTER_INFO.INPUT_EVENT.TAP && States.Length > 0) m_stateNum = (m_stateNum + 1) % States.Length;
	}
}
