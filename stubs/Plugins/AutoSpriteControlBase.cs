// Stand-in for EZ GUI's control core: AutoSpriteControlBase, POINTER_INFO, IUIObject, IEZDragDrop, IUIContainer,
// EZDragDropParams, EZDragDropEvent, EZAnimation and the EZ delegates.
// Input enters as EZ GUI's own path does: OnInput(POINTER_INFO) on the control the pointer is over.
using UnityEngine;

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate void EZDragDropDelegate(EZDragDropParams parms);

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }
	public INPUT_EVENT evt;
	public IUIObject targetObj;
	public RaycastHit hitInfo;
}

public enum EZDragDropEvent { Begin, Dropped, Cancelled, CancelDone }

public struct EZDragDropParams
{
	public EZDragDropEvent evt;
	public IUIObject dragObj;
	public POINTER_INFO ptr;

	public EZDragDropParams(EZDragDropEvent e, IUIObject obj, POINTER_INFO p) { evt = e; dragObj = obj; ptr = p; }
}

public interface IEZDragDrop
{
	object Data { get; set; }
	GameObject DropTarget { get; set; }
}

public interface IUIObject : IEZDragDrop
{
	void OnInput(POINTER_INFO ptr);
}

public interface IUIContainer
{
	void OnInput(POINTER_INFO ptr);
}

public abstract class EZAnimation
{
	public enum EASING_TYPE { }
}

public abstract class AutoSpriteControlBase : SpriteRoot, IUIObject
{
	public string text = "";
	public TextureAnim[] States = new TextureAnim[0];
	public bool isDraggable;
	public EZAnimation.EASING_TYPE cancelDragEasing;
	public float cancelDragDuration;
	// a tap (whenToInvoke) invokes methodToInvoke on scriptWithMethodToInvoke after delay, then the value-changed delegates
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public float delay;
	protected bool m_enabled = true;
	protected EZInputDelegate inputDelegate;
	protected EZValueChangedDelegate changeDelegate;
	protected EZDragDropDelegate dragDropDelegate;

	public virtual string Text { get { return text; } set { text = value; } }
	public object Data { get; set; }
	public GameObject DropTarget { get; set; }
	public IUIContainer Container { get; set; }
	public virtual bool controlIsEnabled { get { return m_enabled; } set { m_enabled = value; } }

	public void AddInputDelegate(EZInputDelegate d) { inputDelegate += d; }
	public void SetInputDelegate(EZInputDelegate d) { inputDelegate = d; }
	public void AddValueChangedDelegate(EZValueChangedDelegate d) { changeDelegate += d; }
	public void SetValueChangedDelegate(EZValueChangedDelegate d) { changeDelegate = d; }
	public void AddDragDropDelegate(EZDragDropDelegate d) { dragDropDelegate += d; }

	// Host-facing: a pointer event on this control (a click is PRESS then TAP); targetObj and hitInfo.collider default
	// to this control and its collider. A disabled or hidden control ignores it but still passes it to its Container.
	public void OnInput(POINTER_INFO ptr) { OnInput(ref ptr); }

	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (!gameObject.activeInHierarchy) return;
		if (ptr.targetObj == null) ptr.targetObj = this;
		if (ptr.hitInfo.collider == null) ptr.hitInfo.collider = collider;
		if (controlIsEnabled && !IsHidden()) {
			if (inputDelegate != null) inputDelegate(ref ptr);
			Respond(ptr.evt);
			if (ptr.evt == whenToInvoke) {
				if (scriptWithMethodToInvoke != null && methodToInvoke != "") scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
				if (changeDelegate != null) changeDelegate(this);
			}
		}
		if (Container != null) Container.OnInput(ptr);
	}

	// the control's own reaction to an event, after the input delegates
	protected virtual void Respond(POINTER_INFO.INPUT_EVENT evt) { }

	// Host-facing: press this control, drag it onto target and release it there. The drag-drop delegates of a
	// draggable, enabled, shown control get Begin, then Dropped, Cancelled and CancelDone with DropTarget = target
	// (no drop is marked handled, so it springs back as in EZ GUI).
	public void DragAndDrop(GameObject target)
	{
		var ptr = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.PRESS, targetObj = this };
		OnInput(ref ptr);
		ptr.evt = POINTER_INFO.INPUT_EVENT.DRAG;
		OnInput(ref ptr);
		if (isDraggable && controlIsEnabled && !IsHidden() && gameObject.activeInHierarchy && dragDropDelegate != null) {
			DropTarget = null;
			dragDropDelegate(new EZDragDropParams(EZDragDropEvent.Begin, this, ptr));
			DropTarget = target;
			dragDropDelegate(new EZDragDropParams(EZDragDropEvent.Dropped, this, ptr));
			dragDropDelegate(new EZDragDropParams(EZDragDropEvent.Cancelled, this, ptr));
			dragDropDelegate(new EZDragDropParams(EZDragDropEvent.CancelDone, this, ptr));
		}
		ptr.evt = POINTER_INFO.INPUT_EVENT.RELEASE_OFF;
		OnInput(ref ptr);
	}
}
