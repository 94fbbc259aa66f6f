/*
 * Plays a scripted cutscene as a chain of coroutines. Play resets the event clock and skip state,
 * closes the dialogue window, registers and hides the skip button, then starts PlaySub. Subclasses
 * override PlaySub with their script, built from Wait, WaitSubtitle and the window, subtitle and
 * cast helpers. Those helpers all act through props and the shared LocalTime eventTime, so props
 * must be assigned before Play. Skip raises eventTime's time scale and shortens the iTween
 * components under the window and the casts, after which WaitSubtitle stops waiting for clicks
 * unless a system message is pending. A script ends by calling Clean, which stops coroutines,
 * releases the director and casts, and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// イベント再生の基底クラス
/// </summary>
public class EventPlot: MonoBehaviour
{

    /// <summary> コンフィグ </summary>
	private const float fadeTime  = 0.5f;
	/// <summary>
	/// Delay on the event clock before WaitSubtitle starts polling whether the subtitle has
	/// finished.
	/// </summary>
	private const float safePeriod  = 0.1f;
	/// <summary>
	/// Used both as eventTime's time scale while skipping and as the divisor for iTween durations,
	/// so a 2.0 second tween becomes 0.2 seconds.
	/// </summary>
	private const float skipScale = 10.0f;
	/// <summary>
	/// Equals 0.0666..., the same value the scenario scripts pass literally to
	/// PrintSubtitleWithSpeed.
	/// </summary>
	public const float SubtitleSpeed_Normal = 1.0f / 15.0f;

    /// <summary>
    /// Scene references that nearly every helper dereferences; Clean sets it to null.
    /// </summary>
    public EventProps props;

    public EventProps Props {
        set {
            props = value;
        }
    }

    /// <summary> 内部状態：スキップ済み(高速化中) </summary>
	protected bool isSkipping = false;
    /// <summary>
    /// Set by SystemMessage and cleared only at the end of WaitSubtitle, so the next WaitSubtitle
    /// holds for a click even while skipping.
    /// </summary>
    private bool isSystemMessageComing = false;
    /// <summary>
    /// Stays null when no EventSEManager exists in the scene; PlaySE checks for that.
    /// </summary>
    protected EventSEManager seManager;

    /// <summary>
    /// Created anew by each Play and handed to the subtitle, so Skip's time scale and every
    /// WaitForSeconds run on this one clock.
    /// </summary>
    public LocalTime eventTime;
    /// <summary>
    /// Casts owned by this plot, in creation order; each cast's Priority is its layer, with 0 at
    /// the front.
    /// </summary>
    protected List<EventCast> castList = new List<EventCast>();

    void Awake()
    {
        seManager = FindObjectOfType(typeof(EventSEManager)) as EventSEManager;
    }

	public void Play()
	{
        eventTime = new LocalTime();

		// 状態の初期化
		isSkipping = false;
        // Hands the new clock to the subtitle before any text is printed.
        SetSubtitleTime(eventTime);

		// ウインドウを閉じる
		CloseWindow(0.0f);

		// スキップボタンの表示
		InvokeSkipButton();
		// The Skip handler is registered now, but the button stays hidden and disabled until
		// FadeIn's letterbox fade ends.
		DisableSkipButton();

		// 再生開始
		StartCoroutine(PlaySub());
	}

    public void Abort()
    {
        Clean();
    }

    /// <summary>
    /// Cutsceneを終了して、全ての変数をリセットする
    /// </summary>
    public void Clean()
	{
        // Coroutines stop first so the running script cannot reach props after it is nulled below;
        // Clean must run only once, because props is null afterwards.
        StopAllCoroutines();
        props.director.Clean();
        props = null;
        foreach (EventCast cast in castList)
        {
            cast.Clean();
        }
        castList.Clear();

        Destroy(gameObject);
	}

	//--- 再生 ---//
	/// <summary>
	/// 再生する
	/// </summary>
	protected virtual IEnumerator PlaySub()
	{
        // Default script: fade in, hold one second on the event clock, fade out, then tear down.
        print("begin EventPlot");
        yield return StartCoroutine(FadeIn());

        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(FadeOut());
        print("end EventPlot");

        Clean();
	}

    public Coroutine WaitForSeconds(float waitTime)
    {
        // Returns the started Coroutine so callers can yield on it; the wait is measured by
        // eventTime rather than Unity's global time.
        return StartCoroutine(eventTime.WaitForSeconds(waitTime));
    }

	/// <summary>
	/// コルーチンの一時停止
	/// </summary>
	protected IEnumerator Wait(float time)
	{
		// While skipping, shortens the iTween components again, which also catches tweens created
		// after Skip was pressed.
		if (isSkipping)
		{
			TweakITweenAll();
		}

        yield return WaitForSeconds(time);
	}

    /// <summary>
    /// コルーチンの一時停止(テキスト再生中用)
    /// Start時から一定時間待つと、Skipボタンを押した直後でもあっさり終わってしまうため
    /// </summary>
    protected IEnumerator WaitSubtitle(float time = 0.0f)
    {
        // Skipping path: no click is needed. The line stays for time seconds on the event clock
        // and is then cleared; time is used only here, so the default 0 clears it at once.
        if (isSkipping && !isSystemMessageComing)
        {
            // 焦らず飛ばす
            TweakITweenAll();
            yield return WaitForSeconds(time);
            PrintSubtitle(String.Empty);
            yield break;
        }

        yield return WaitForSeconds(safePeriod);

        // テキストが終了するまで待つ
        while (!IsFinishedSubtitle())
        {
            // A click while the text is still running flushes the subtitle instead of advancing.
            if (Input.GetMouseButtonDown(0))
            {
                FlushSubtitle();
            }
            yield return null;
        }

        // 文章の終了を知らせる
        ShowEnterIcon();

        // スキップ中でなければ、クリックされるまで待つ
        while (!isSkipping || isSystemMessageComing)
        {
            // The loop condition is re-checked every frame, so pressing Skip during this wait also
            // ends it, unless a system message is showing.
            if (Input.GetMouseButtonDown(0))
            {
                // Lets the click's frame pass before leaving, so the next step does not start in
                // the same frame as the click.
                yield return null;
                break;
            }
            yield return null;
        }
        // Releases the system-message hold once it has been clicked through.
        isSystemMessageComing = false;

        // 文章を消す
        HideEnterIcon();
        PrintSubtitle(String.Empty);
    }

	/// <summary>
	/// スキップする
	/// </summary>
	protected void Skip()
	{
		// Guarded so that repeated presses do nothing after the first.
		if (!isSkipping)
		{
            print("Event Skip!");

            eventTime.timeScale = skipScale;
			isSkipping = true;
			TweakITweenAll();
			DisableSkipButton();
		}
	}

    /// <summary>
    /// すべてのiTweenの倍速化・再生幅縮小をし直す
    /// </summary>
	protected void TweakITweenAll()
    {
		TweakITween(props.window, skipScale);
		// Also flushes the subtitle so the current line is shown whole.
		FlushSubtitle();
        foreach (EventCast cast in castList)
        {
			TweakITween(cast, skipScale);
		}
	}
	
	/// <summary>
	/// 子にあるすべてのiTweenの倍速化・再生幅縮小をし直す
	/// </summary>
	protected void TweakITween(MonoBehaviour behavior, float scale)
	{
		// Divides each duration by scale; with skipScale 10, a 1.5 second tween becomes 0.15
		// seconds.
		float num = 1.0f/scale;

		iTween[] comps = behavior.GetComponentsInChildren<iTween>();
		foreach (iTween c in comps)
		{
			c.time *= num;
		}
		
	}

	//--- ウインドウ操作 ---//
	/// <summary>
	/// ウインドウを開く
	/// </summary>
	protected void OpenWindow(float time)
	{
		props.window.Open(time);
	}
	
	/// <summary>
	/// ウインドウを自動で開く
	/// </summary>
	protected IEnumerator AutoOpenWindow(float time = 0.5f)
	{
		// Opens and waits only when the window is closed; an already open window costs a single
		// frame.
		if (!props.window.IsOpen())
		{
			OpenWindow(time);
			yield return StartCoroutine( Wait(time) );
		}
		yield return null;
	}

	/// <summary>
	/// ウインドウを閉じる
	/// </summary>
	protected void CloseWindow(float time)
	{
		// Clears the text and hides the enter icon at once, while the window itself fades over
		// time.
		PrintSubtitle( String.Empty );
		props.enterIcon.Hide(true);
		props.window.Close(time);
	}

	//--- テキスト操作 ---//
	/// <summary>
	/// 文章を表示する
	/// </summary>
	protected void PrintSubtitle(string text, float time)
	{
		// Goes through SetText with a time, unlike the one-argument overload below, which only
		// assigns Text.
		props.subtitle.SetText(text, time);
	}
    protected void PrintSubtitle(string text)
    {
        props.subtitle.Text = text;
    }
    protected void PrintSubtitleWithSpeed(string text, float speed = SubtitleSpeed_Normal)
    {
        props.subtitle.Text = text;
        props.subtitle.Speed = speed;
    }
    protected void SetSubtitleSpeed(float speed)
    {
        props.subtitle.Speed = speed;
    }
    protected void SetSubtitleColor(Color color)
    {
        props.subtitle.Color = color;
    }
    protected void SetSubtitleScale(float scale)
    {
        props.subtitle.Scale = scale;
    }
    protected void FlushSubtitle()
    {
        props.subtitle.Flush();
    }
    protected bool IsFinishedSubtitle()
    {
        return props.subtitle.IsFinished;
    }
    protected void SetSubtitleTime(LocalTime t)
    {
        props.subtitle.localTime = t;
    }

    //--- Enter Icon ---//
	protected void ShowEnterIcon()
	{
		props.enterIcon.Show();
	}
	protected void HideEnterIcon()
	{
		props.enterIcon.Hide(true);
	}
	
	/// <summary>
	/// システムメッセージを表示する
	/// スキップ中でもクリックされるまで消えない
	/// </summary>
	protected void SystemMessage(string text)
	{
		// Printed with time 0 and flushed so the whole message shows at once; the flag makes the
		// next WaitSubtitle wait for a click even during skipping.
		isSystemMessageComing = true;
		PrintSubtitle(text, 0.00f);

		FlushSubtitle();
	}

    //--- ボタン操作 ---//
    /// <summary>
    /// スキップボタンを有効化する
    /// </summary>
	protected void EnableSkipButton()
	{
		props.skipButton.controlIsEnabled = true;
		props.skipButton.Hide(false);
	}
	protected void DisableSkipButton()
	{
		props.skipButton.controlIsEnabled = false;
		props.skipButton.Hide(true);
	}

	//--- スキップボタン ---//
	/// <summary>
	/// スキップボタンがクリックされた時に実行されるメソッドを登録する
	/// </summary>
	protected void InvokeSkipButton()
	{
		// The button invokes its handler by method name on this object, so Skip must keep its
		// name.
		props.skipButton.scriptWithMethodToInvoke = this;
		props.skipButton.methodToInvoke = "Skip";
	}
	
    //--- 背景操作 ---//
    /// <summary>
    /// 背景を設定する
    /// </summary>
	protected void SetBackground(string bgName, float time)
	{
	}

	//--- テンプレート ---//
    /// <summary>
    /// フェードイン演出
    /// </summary>
    protected IEnumerator FadeIn()
	{
		// Trigger-condition objects turn clear instantly and the letterbox fades in; only after
		// fadeTime does the skip button appear.
		foreach (GameObject go in props.tiggerConditions)
		{
			ColorTo(go, Color.clear, 0.0f);
		}
		ColorTo(props.letterBoxTop, Color.white, fadeTime);
		ColorTo(props.letterBoxBottom, Color.white, fadeTime);
		yield return WaitForSeconds(fadeTime);
        EnableSkipButton();
        // These fade-ins are started but not awaited, so the script continues while they run.
        foreach (GameObject go in props.tiggerConditions)
        {
            ColorTo(go, Color.white, fadeTime);
        }
	}

    /// <summary>
    /// フェードアウト演出
    /// </summary>
    protected IEnumerator FadeOut()
	{
        // Back to normal speed, so the fade-out wait is not cut short after a skip.
        eventTime.timeScale = 1f;

		CloseWindow(fadeTime);
		DisableSkipButton();

		foreach (GameObject go in props.tiggerConditions)
		{
			ColorTo(go, Color.clear, fadeTime);
		}
        ColorTo(props.letterBoxTop, Color.clear, fadeTime);
		ColorTo(props.letterBoxBottom, Color.clear, fadeTime);
		ColorTo(props.front, Color.clear, fadeTime);
        foreach (EventCast cast in castList)
        {
            cast.ColorTo(Color.clear, fadeTime);
        }

        yield return WaitForSeconds(fadeTime);
	}

    //--- 色操作 ---//
    /// <summary>
    /// GameObjectのColorを変更する
    /// </summary>
	protected void ColorTo(GameObject go, Color col, float time)
	{
		// ignoretimescale makes the tween run on real time regardless of Unity's Time.timeScale.
		iTween.ColorTo (go, iTween.Hash("color",col,"time",time,"ignoretimescale",true));
	}

    //--- キャスト操作 ---//
    /// <summary>
    /// キャストを生成する
    /// </summary>
    protected EventCast CreateCast(CharType t)
    {
        EventCast cast = props.director.CreateCast(t);
        // Priority is the count before adding, so casts get 0, 1, 2 and so on in creation order,
        // and the first one starts at the front.
        cast.Priority = castList.Count;
        castList.Add(cast);
        return cast;
    }

    /// <summary>
    /// 指定したキャストのレイヤー順を交換する
    /// </summary>
    protected void MoveAbove(EventCast cast)
    {
        // Swaps with the cast whose Priority is one lower. For priorities A0, B1, C2, MoveAbove(C)
        // finds B and leaves B2, C1.
        if (cast.Priority <= 0)
        {
            // 既に最前面
            return;
        }

        int idx = castList.IndexOf(cast);
        if (idx < 0)
        {
            return;
        }

        int targetPriority = cast.Priority - 1;
        // If no cast holds targetPriority, idx2 is -1 and SwitchLayer does nothing.
        int idx2 = castList.FindIndex(delegate (EventCast x) {
            return x.Priority == targetPriority;
        });

        SwitchLayer(idx, idx2);
    }

    /// <summary>
    /// 指定したキャストのレイヤーを後ろに下げ、その代わりその後ろにあったキャストのレイヤーを前に持ってくる
    /// </summary>
    protected void MoveBelow(EventCast cast)
    {
        // Mirror of MoveAbove: with A0, B1, C2, MoveBelow(A) swaps with B, giving B0, A1.
        if (cast.Priority >= (castList.Count - 1))
        {
            // 既に最背面
            return;
        }

        int idx = castList.IndexOf(cast);
        if (idx < 0)
        {
            return;
        }

        int targetPriority = cast.Priority + 1;
        int idx2 = castList.FindIndex(delegate (EventCast x) {
            return x.Priority == targetPriority;
        });

        SwitchLayer(idx, idx2);
    }

    /// <summary>
    /// 指定したキャストを最前面に移動する
    /// </summary>
    protected void MoveToTop(EventCast cast)
    {
        if (cast.Priority <= 0)
        {
            // 既に最前面
            return;
        }

        int idx = castList.IndexOf(cast);
        if (idx < 0)
        {
            return;
        }
        int nPriority = castList[idx].Priority;

        // Shifts every cast in front of this one back by one, then puts this one at 0, so
        // priorities stay a permutation of 0..n-1. Example: A0, B1, C2 with MoveToTop(C) gives A1,
        // B2, C0.
        foreach (EventCast c in castList)
        {
            if (c.Priority < nPriority)
            {
                c.Priority = c.Priority + 1;
            }
        }
        cast.Priority = 0;
    }

    /// <summary>
    /// 指定したキャストを最背面に移動する
    /// </summary>
    protected void MoveToBottom(EventCast cast)
    {
        if (cast.Priority >= (castList.Count - 1))
        {
            // 既に最背面
            return;
        }

        int idx = castList.IndexOf(cast);
        if (idx < 0)
        {
            return;
        }
        int nPriority = castList[idx].Priority;

        // Mirror of MoveToTop: A0, B1, C2 with MoveToBottom(A) gives B0, C1, A2.
        foreach (EventCast c in castList)
        {
            if (c.Priority > nPriority)
            {
                c.Priority = c.Priority - 1;
            }
        }
        cast.Priority = castList.Count - 1;
    }

    protected void SwitchLayer(int idx, int idx2)
    {
        // The arguments are list positions, not priorities; a negative one means no partner was
        // found.
        if (idx < 0 || idx2 < 0)
        {
            return;
        }

        int p = castList[idx].Priority;
        castList[idx].Priority = castList[idx2].Priority;
        castList[idx2].Priority = p;
    }

    /// <summary>
    /// 任意のキャラにバフを付与する
    /// </summary>
    protected void AddBuff(CharType ch, BuffEffect.Type type, float amount = 50.0f, float duration = -1.0f)
    {
        props.director.AddBuff(ch, type, amount, duration);
    }

    /// <summary>
    /// 任意の勢力にバフを付与する
    /// </summary>
    protected void AddBuff(BuffTarget target, BuffEffect.Type type, float amount, float duration)
    {
        props.director.AddBuff(target, type, amount, duration);
    }

    /// <summary>
    /// 任意のチームにスペルカードパワーを加算する
    /// </summary>
    protected void AddSpecaPower(int team, float amount)
    {
        // Looks the manager up by object name on each call. If the object exists but has no
        // GameManager component, nothing happens and nothing is printed.
        GameObject gameManagerObj = GameObject.Find("GameManager");
        if (gameManagerObj != null)
        {
            GameManager manager = gameManagerObj.GetComponent<GameManager>();
            if (manager != null)
            {
                manager.AddSpecaPower(team, amount);
            }
        }
        else
        {
            print("There is no GameManager!");
        }
    }

    /// <summary> BGM・SE操作 </summary>
    public enum EventSE { Beep, Good, Bad, Unlock }
    protected void PlaySE(EventSE se)
    {
        if (seManager != null)
        {
            // The cast keeps the numeric value, so this nested enum's members must stay in the
            // same order as the global EventSE's.
            seManager.PlaySE((global::EventSE)se);
        }
    }
}
