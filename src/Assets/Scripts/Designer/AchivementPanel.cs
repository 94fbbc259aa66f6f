/*
 * Shows a panel in one of three looks by swapping its renderer's main texture for each state. A
 * state with no texture assigned hides the renderer instead, and the panel starts hidden from
 * Awake.
 */
using UnityEngine;

public class AchivementPanel : MonoBehaviour
{
    public enum State
    {
        None,
        Open,
        Close,
    }

    State state_;
    public State state
    {
        set { ChangeState(value); }
        get { return state_; }      
    }

    public Texture offTexture;
    public Texture openedTexture;
    public Texture closedTexture;

    void Awake()
    {
        Hide(true);
    }

    public void ChangeState(State s)
    {
        // state_ defaults to None, so assigning None before any other state returns here and the
        // panel stays hidden from Awake.
        if (state_ == s) return;
        state_ = s;
        if (renderer != null)
        {
            Texture tmp = null;
            switch (s)
            {
                case AchivementPanel.State.None:
                    tmp = offTexture;
                    break;
                case AchivementPanel.State.Open:
                    tmp = openedTexture;
                    break;
                case AchivementPanel.State.Close:
                    tmp = closedTexture;
                    break;
            }
            renderer.material.mainTexture = tmp;
            Hide(tmp == null);
        }
    }
    
   	public void Hide(bool tf)
    {
        if (renderer != null)
        {
            renderer.enabled = !tf;
        }
    }
}
