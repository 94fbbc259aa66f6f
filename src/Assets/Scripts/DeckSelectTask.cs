/*
 * Drives the party-building screen: the player drags characters between a scroll list of unlocked
 * characters and six member slots, which are shown in pairs, and a selection panel and running
 * total cost follow each change. Every placement goes through OnDragDrop, which keeps each
 * character model in at most one slot and returns displaced characters to the scroll list before
 * UpdatePartySlot and UpdateTotalCost refresh the view. UpdateTotalCost also sets isSlotFull,
 * which Alert checks together with the cost limit before a save or a battle start. The OK button
 * writes the party into BattleConfig and leaves through GoNextScene, whose isBusy flag stops a
 * second scene change from starting during the fade.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// 編成画面タスク
/// </summary>
public class DeckSelectTask
    : MonoBehaviour
{
    //------- プロパティ -------//
    /// <summary>ボタン配列</summary>
    public UIButton[] buttons = new UIButton[4];
    /// <summary>スクロールリスト</summary>
    public DeckScrolllist scrollList = null;
    /// <summary>パーティー表示</summary>
    public DeckMember[] memberSlot = new DeckMember[6];
    /// <summary>パーティー(二人一組)表示</summary>
    public DeckDisplayParty[] partySlot = new DeckDisplayParty[3];
    /// <summary>現在選択表示</summary>
    public DeckCurrentMember currentMember = null;
    /// <summary>セーブスロットリスト</summary>
    public SaveSlotList saveSlotList = null;
    /// <summary>総コスト</summary>
    public TotalCost totalCost = null;
    /// <summary>ダブルタップ判定時間</summary>
    public float DoubleTapTime = 0.3f;
    /// <summary>ダブルタップ時に開く詳細画面</summary>
    private DeckDetailTask detailPage = null;
    /// <summary>アニメーションを有効化するか</summary>
    public bool isAbleAnimaton = false;
    /// <summary>スコア用ステージ</summary>
    public ScenarioData scenarioData;


    //------- フィールド -------//
    //----- サウンド -----//
    private SoundManager soundManager = null;
    /// <summary>メンバー配置時のSE</summary>
    public AudioClip panelPutSE;

    //----- パーティー類 -----//
    /// <summary>何度もタップされていない判定を行うための時刻</summary>
    private float prevTapTime = 0;
    /// <summary>ダブルタップ判定を行うための前回タップしたキャラ</summary>
    private CharDB.ID prevCurrent = new CharDB.ID(-1);
    /// <summary>パーティーが満タンか</summary>
    private bool isSlotFull = false;

    //----- ボタン類 -----//
    public UIButton mask;
    /// <summary>画面遷移用フェード時間</summary>
    private float fadeTime = 0.5f;
    /// <summary>ダイアログを表示するオブジェクト</summary>
    private DeckDialogs deckDialogs = null;

    //----- 対戦関係 -----//
    /// <summary>通信管理スクリプト</summary>
    private NetworkManager netman = null;

    //------- メソッド -------//
    /// <summary>
    /// セーブデータ読込.
    /// </summary>
    void Awake()
    {
        // Runs in Awake so save data is loaded before Start checks character unlocks and before
        // the save slot list reads decks.
        SaveData.Load();
    }

    /// <summary>
    /// 編成画面タスク開始.
    /// </summary>
    /// <returns>コルーチン情報</returns>
    private IEnumerator Start() 
    {
        // The mask stays hidden while the screen is usable; GoNextScene and GoNetworkMatch show it
        // again when leaving.
        mask.Hide(true);
        soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
        deckDialogs = FindObjectOfType(typeof(DeckDialogs)) as DeckDialogs;
        netman = FindObjectOfType(typeof(NetworkManager)) as NetworkManager;

        // ボタンハンドラ登録
        RegisterButtonInvoke(buttons[(int)ButtonType.Load], "OnLoadButton");
        // Start indexes the buttons array by ButtonType, so its entries must be in the order Load,
        // Save, Back, Ok.
        RegisterButtonInvoke(buttons[(int)ButtonType.Save], "OnSaveButton");
        RegisterButtonInvoke(buttons[(int)ButtonType.Back], "OnBackButton");
        RegisterButtonInvoke(buttons[(int)ButtonType.Ok], "OnOkButton");

        // スクロールリスト処理登録
        RegisterScrollListItems();

        // パーティー初期化
        InitPartyMember();
        // InitPartyMember leaves all six slots empty, so these first refreshes show empty pairs
        // and set isSlotFull to false.
        UpdatePartySlot();
        UpdateTotalCost();

        // 詳細画面オブジェクト取得
        FindDetailPage();
        currentMember.Init();
        // Reimu is the starting selection; SetCurrentMember also highlights that entry in the
        // scroll list.
        SetCurrentMember(CharDBHolder.GetStatus(CharType.Reimu));

        // メンバーからの除去処理登録
        foreach (var m in memberSlot)
            m.SetClearSlotDelegate((slot) =>
            { RemoveRepetitionMember(memberSlot[slot].Status); UpdatePartySlot(); UpdateTotalCost(); }
        );

        // A party stored in BattleConfig is restored only if an owner team is set and its mode
        // matches this visit: network matching when a peer is connected or netman is
        // ReadyForMatching, single battle otherwise.
        BattleConfig bc = BattleConfig.Instance;
        // 対戦相手情報取得
        var currentBcMode =
          Network.peerType != NetworkPeerType.Disconnected ||
          ( netman && netman.state == NetworkManager.State.ReadyForMatching)
          ? BattleConfig.BattleMode.NetworkMatching
          : BattleConfig.BattleMode.SingleBattle;
        var teamNo = bc.GetOwnerTeam();
        if ( teamNo >= 0 && bc.Mode == currentBcMode )
        {
            // SetParties places members through OnDragDrop with the sound muted, so restored
            // members leave the scroll list just like members placed by hand.
            SetParties( bc.GetTeamMembers(teamNo) );
        }

        // フェードイン
        FadeManager.Fade(Color.clear, fadeTime);

        // No.21_AC_30 編成フォーム アニメーション
        if (isAbleAnimaton) 
        {
            GameObject leftPane = GameObject.Find("Left Pane");
            GameObject rightPane = GameObject.Find("Right Pane");
            // MoveFrom slides each pane in from the given x offset; the left pane takes 1 second
            // and the right pane 2, both after the fade delay.
            iTween.MoveFrom(leftPane, iTween.Hash("x", -30.0, "time", 1, "delay", fadeTime));
            iTween.MoveFrom(rightPane, iTween.Hash("x", -102.4, "time", 2, "delay", fadeTime));
            // Waits out the longer pane animation before the fade wait below.
            yield return new WaitForSeconds(2);
        }

        // フェードイン用待機
        yield return new WaitForSeconds(fadeTime);
    }

    /// <summary>
    /// 陰陽連ボタン処理.
    /// </summary>
    void OnOnmyoButton()
    {
        if (soundManager)
            soundManager.DecideSE();
        // With a netman present, GoNextScene loads OnmyoSelect even when no match is ready.
        StartCoroutine(GoNextScene("OnmyoSelect", 0.2f));
    }

    /// <summary>
    /// UIButtonにメソッドを登録.
    /// </summary>
    /// <param name="button">登録対象のUIButton</param>
    /// <param name="methodName">登録するメソッド名</param>
    private void RegisterButtonInvoke(UIButton button, string methodName) 
    {
        // UIButton calls the named method on this component, so methodName must match a method
        // declared here, such as OnLoadButton.
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = methodName;
    }

    /// <summary>
    /// 読み込みボタンを押したときの処理.
    /// </summary>
    void OnLoadButton() 
    {
        if (soundManager)
            soundManager.DecideSE();
        // SaveSlotList clears this callback after the first selection, so each load needs a new
        // Open.
        saveSlotList.Open(OnSelectLoad);
    }

    /// <summary>
    /// スロット選択を行ったときの処理.
    /// </summary>
    /// <param name="index">選択インデックス</param>
    void OnSelectLoad(int index)
    {
        if (index >= 0)
        {
            // Emptying every slot first returns the current members to the scroll list, so the
            // loaded deck goes into an empty party.
            foreach (var m in memberSlot)
                overwriteMemberStaus(m, CharDBHolder.emptyStatus);
            // The loaded deck needs at least six entries, because SetParties reads indices 0 to 5.
            var members = SaveData.DeckData(index).Load();
            SetParties(members);
            if (soundManager)
                soundManager.PlaySE(panelPutSE);
        }
    }

    /// <summary>
    /// 保存ボタンを押したときの処理.
    /// </summary>
    void OnSaveButton() 
    {
        // Alert(true) adds the save-slot check, so a save needs six members, a total cost within
        // max and a free slot.
        if (!Alert(true))
        {
            // スロット確定
            int emptySlot = SaveData.GetEmptySlot();
            SaveData.DeckData(emptySlot).Save(memberSlot);
            // The deck is written into its slot and SaveData.Save then persists all save data; the
            // dialog reports which slot was used.
            SaveData.Save();
            deckDialogs.OpenDialogNoticeSlot(emptySlot);
        }
    }

    /// <summary>
    /// 戻るボタンを押したときの処理.
    /// </summary>
    void OnBackButton() 
    {
        if (soundManager)
            soundManager.CancelSE();
        if (netman) {
            // Destroy takes effect at the end of the frame, so after the fade wait GoNextScene
            // finds netman gone and loads TitleMenu with Application.LoadLevel.
            Destroy(netman.gameObject);
            StartCoroutine(GoNextScene("TitleMenu", fadeTime));
        }
        else {
            StartCoroutine(GoNextScene("ChapterSelect", fadeTime));
        }
    }

    /// <summary>
    /// OKボタンを押したときの処理.
    /// </summary>
    void OnOkButton() 
    {
        // When Alert returns true it has already shown the dialog.
        if (Alert())
            return;
        // While Connected with no ready opponent, the player gets a notice and nothing is written
        // to BattleConfig.
        if (netman && netman.state == NetworkManager.State.Connected && !netman.isReadyForMatch)
        {
            if (soundManager)
                soundManager.NoticeSE();
            netman.ShowNotice(5, "対戦相手が接続していません");
            return;
        }
        var bc = BattleConfig.Instance;
        if (soundManager)
            soundManager.DecideSE();
        // 通信対戦相手チーム情報送信
        if (netman)
        {
            bc.Mode = BattleConfig.BattleMode.NetworkMatching;
            bc.SetupEventTriggers();
            if (netman.state == NetworkManager.State.ReadyForMatching)
            {
                // 対戦相手選択待ち状態
                bc.SetTeamMembers(0, memberSlot.Select(m => m.Status).ToArray());
                bc.SetTeamMembers(1, memberSlot.Select(m => m.Status).ToArray());
                // 対戦者決定、対戦ステージ決定
                StartCoroutine(netman.AutoMatching());
            }
            else
            {
                // The server always fills team 0 and the client team 1; each marks its own team as
                // owner so that Start can restore it on return.
                var team = Network.isServer ? 0 : 1;
                bc.SetTeamMembers(team, memberSlot.Select(m => m.Status).ToArray());
                bc.SetOwnerTeam(team);
                StartCoroutine(GoNetworkMatch());
            }
        }
        else
        {
            // Offline battles always use team 0 for the player.
            bc.SetTeamMembers(0, memberSlot.Select(m => m.Status).ToArray());
            bc.SetOwnerTeam(0);
            bc.SetupEventTriggers();
            StartCoroutine(GoNextScene("PreBattleEvent", fadeTime));
        }
    }


    /// <summary>
    /// 編成内容の警告判定.
    /// </summary>
    /// <param name="isSave">セーブするかどうか</param>
    /// <returns>警告を出すかどうか</returns>
    private bool Alert(bool isSave = false)
    {
        // The checks run in a fixed order and only the first one that fails shows a dialog:
        // missing members, then cost over, then (only when saving) no free save slot.
        bool ret = false;
        if (isSlotFull == false)
        {
            // ダイアログ表示（メンバー数不足）
            deckDialogs.OpenDialogNumberOfMember();
            ret = true;
        }
        else if (totalCost.isOver)
        { 
            // ダイアログ表示（コストオーバー）
            deckDialogs.OpenDialogCostOver();
            ret = true;
        }
        // isSlotFull && !isCostOverの処理
        else if (isSave && SaveData.IsSlotFull())
        {
            // ダイアログ表示（スロット満杯）
            deckDialogs.OpenDialogFullSlot();
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Only GoNextScene sets and clears this flag; GoNetworkMatch reads it but leaves it unchanged.
    /// </summary>
    private bool isBusy = false;
    /// <summary>
    /// 対戦開始.
    /// </summary>
    /// <returns>コルーチン情報</returns>
    private IEnumerator GoNetworkMatch()
    {
        if (!isBusy)
        {
            mask.Hide(false);

            // Only the server picks a random battle scene.
            if (Network.isServer)
                netman.SetBattleScene(netman.GetRandomBattleScene());
            netman.ExchangeTeamData();
            netman.ImReadyForStart();
            netman.SignalSemaphore();
            // Yields one frame at a time while WaitSemaphore returns true, then goes to Matching
            // unless the ready state was canceled in the meantime.
            while (netman.WaitSemaphore())
                yield return null;
            if (!netman.isReadyStateCanceled)
                StartCoroutine(GoNextScene("Matching", fadeTime));
        }
    }

    /// <summary>
    /// 次に遷移する処理.
    /// </summary>
    /// <param name="scene">次に遷移するシーンの名前</param>
    /// <param name="fadeoutTime">次に遷移するまでのフェードアウト時間</param>
    /// <returns>コルーチン情報</returns>
    private IEnumerator GoNextScene(string scene, float fadeoutTime) 
    {
        // A press that arrives during another transition is ignored, so two fades and loads cannot
        // overlap.
        if (!isBusy)
        {
            isBusy = true;
            mask.Hide(false);
            FadeManager.Fade(Color.black, fadeoutTime);
            yield return new WaitForSeconds(fadeoutTime);
            if (netman) 
            {
                // With a netman, a load happens only for OnmyoSelect or a ready match; in any
                // other case the fade ends with no load and isBusy is cleared.
                if (scene == "OnmyoSelect" || netman.isReadyForMatch) 
                {
                    netman.LoadLevel(scene);
                }
            }
            else 
            {
                Application.LoadLevel(scene);
            }
            isBusy = false;
        }
    }


    /// <summary>
    /// ドラッグアンドドロップ処理.
    /// </summary>
    /// <param name="fromSlot">
    /// ドラッグしてきた元(slot0~5、スクロールリスト対象なら-1)
    /// </param>
    /// <param name="toSlot">
    /// ドロップした先(slot0~5、スクロールリスト対象なら-1)
    /// </param>
    /// <param name="status">ドロップしたキャラ</param>
    /// <returns>ドラッグアンドドロップ成否</returns>
    public bool OnDragDrop(int fromSlot, int toSlot, CharStatus status)
    {
        // A drop on the same place counts as a tap: it selects the character and, on a quick
        // second tap of the same character, opens the detail page; nothing is placed, so false is
        // returned.
        if (fromSlot == toSlot) 
        {
            SetCurrentMember(status);
            if (detailPage != null && IsDoubleTap(status))
                detailPage.OnDetailButton();
            return false;
        }

        // メンバー配置時の音再生(編成情報初期化でなければ)
        if ( !invokeDnDfromSetParties && soundManager)
            soundManager.PlaySE(panelPutSE);

        // スクロールリストからメンバーに配置した場合
        if (fromSlot < 0 && toSlot >= 0)
            scrollList.RemoveItem(status);

        // Two slots swap their occupants. A drop onto the list (toSlot -1) goes to SetPartyMember,
        // whose duplicate removal empties the source slot before the range check stops placement;
        // for example, dragging slot 2 to the list clears only slot 2.
        if (fromSlot >= 0 && toSlot >= 0)
            SwapPartyMember(fromSlot, toSlot);
        else
            SetPartyMember(toSlot, status);

        // UI更新
        UpdatePartySlot();
        UpdateTotalCost();
        return true;
    }


    /// <summary>
    /// スクロールリスト内容登録.
    /// </summary>
    private void RegisterScrollListItems() 
    {
        scrollList.SetDragDropDelegate(OnDragDrop);
        // A character's position i in CharDataList.data is also the unlock index passed to
        // SaveData.IsCharUnlocked.
        foreach (var p in CharDataList.data.Select((id, i) => new {id, i}))
        {
            // アンロック済みならリストに追加
            if (SaveData.IsCharUnlocked(p.i))
                scrollList.AddItem(CharDBHolder.GetStatus(p.id));
        }

        scrollList.Sort();
    }


    /// <summary>
    /// メンバーの、ドロップ処理登録、delegate登録、nullステータス設定.
    /// </summary>
    public void InitPartyMember() 
    {
        // Status is assigned directly rather than through overwriteMemberStaus, so nothing is
        // returned to the scroll list during setup.
        foreach (var m in memberSlot.Select((m, i) => new {m, i}))
        {
            m.m.Init(m.i);
            m.m.SetDragDropDelegate(OnDragDrop);
            m.m.Status = CharDBHolder.emptyStatus;
        }
    }

    /// <summary>
    /// メンバー配置.
    /// </summary>
    /// <param name="slot">配置するスロット番号</param>
    /// <param name="status">配置キャラステータス</param>
    public void SetPartyMember(int slot, CharStatus status) {
        // Duplicate removal runs before the range check, which is what lets a drop to slot -1
        // simply empty the character's current slot.
        RemoveRepetitionMember(status);
        if (slot < 0 || memberSlot.Length <= slot)
            return;
        overwriteMemberStaus(memberSlot[slot], status);
    }

    /// <summary>
    /// 編成入れ替え処理.
    /// </summary>
    /// <param name="fromSlot">入れ替え元スロット</param>
    /// <param name="toSlot">入れ替え先スロット</param>
    public void SwapPartyMember(int fromSlot, int toSlot) 
    {
        // Out-of-range indices leave the party unchanged; the scroll list is untouched because
        // both characters stay in the party.
        if (fromSlot < 0 || memberSlot.Length <= fromSlot || toSlot < 0 || memberSlot.Length <= toSlot)
            return;
        var fromChar = memberSlot[fromSlot].Status;
        var toChar = memberSlot[toSlot].Status;
        memberSlot[fromSlot].Status = toChar;
        memberSlot[toSlot].Status = fromChar;
    }

    /// <summary>
    /// 同キャラがパーティーに存在したら、パーティーから外す.
    /// </summary>
    /// <param name="status">配置するステータス</param>
    /// <return>同キャラが存在したかどうか</return>
    private bool RemoveRepetitionMember(CharStatus status) 
    {
        // Empty statuses are skipped so that empty slots are never cleared as duplicates of one
        // another.
        if (status.IsEmpty()) 
            return false;
        bool ret = false;
        foreach (var m in memberSlot) 
        {
            // IsSameModel is used, so any slot holding the same model is emptied, not only an
            // exact charID match.
            if (status.charID.IsSameModel(m.Status.charID))
            {
                overwriteMemberStaus(m, CharDBHolder.emptyStatus);
                ret = true;
            }
        }
        return ret;
    }

    /// <summary>
    /// メンバー上書き時処理.
    /// </summary>
    /// <param name="member">上書きメンバー</param>
    /// <param name="newStaus">上書くステータス</param>
    void overwriteMemberStaus(DeckMember member, CharStatus newStaus)
    {
        // 上書くメンバーが空でない場合
        // スクロールリストの表示状態に復元
        if (!member.Status.IsEmpty())
            scrollList.RestoreItem(member.Status);
        // Returning the old occupant to the list before overwriting keeps each character either in
        // the party or visible in the list.
        member.Status = newStaus;
    }

    /// <summary>
    /// 二人一組の表示状態を更新.
    /// </summary>
    void UpdatePartySlot() 
    {
        // Pair i shows member slots 2i and 2i+1 (for example, partySlot[2] shows slots 4 and 5),
        // so memberSlot needs at least twice as many entries as partySlot.
        foreach (var p in partySlot.Select((p, i) => new {p, ofs=i*2}))
            p.p.Set(memberSlot[p.ofs].Status, memberSlot[p.ofs+1].Status);
    }

    /// <summary>
    /// 右部分の選択キャラ表示を更新.
    /// </summary>
    /// <param name="status">選択キャラのステータス</param>
    public void SetCurrentMember(CharStatus status) 
    {
        // Tapping an empty slot keeps the previous selection.
        if (status.IsEmpty())
            return;
        currentMember.Status = status;
        // 背景色を変更
        scrollList.SetSelectedItem(status);
    }

    /// <summary>
    /// ダブルタップ判定.
    /// </summary>
    /// <param name="status">判定キャラ</param>
    /// <returns>ダブルタップしているかどうか</returns>
    bool IsDoubleTap(CharStatus status)
    {
        // An empty tap resets the timer so it cannot start a double tap.
        if (status.IsEmpty()) {
            prevTapTime = 0;
            return false;                                               // 状態初期化
        }

        // With DoubleTapTime 0.3, taps on one character at 10.0 and 10.2 give d = 0.2, which is a
        // double tap; taps at 10.0 and 10.4 only restart the timing.
        var d = Time.time - prevTapTime;
        // 指定時間以内に2度タップされていれば
        if (d < DoubleTapTime && status.charID == prevCurrent) {
            // Resetting to 0 makes a third quick tap count as a new first tap.
            prevTapTime = 0;                                            // 状態初期化
            return true;
        }
        prevTapTime = Time.time;
        prevCurrent = status.charID;
        return false;
    }

    /// <summary>
    /// コスト表に表示する値を更新.
    /// </summary>
    void UpdateTotalCost()
    {
        // Recomputed from all slots after every change, because Alert reads total and isSlotFull.
        totalCost.total = memberSlot.Sum(m => (int)m.Status.cost);
        // True only when no slot is empty.
        isSlotFull = memberSlot.All(m => !m.Status.IsEmpty());
        totalCost.displayTotal.Value = totalCost.total;
        // color depends on isOver, which reads total, so total must be assigned first.
        totalCost.displayTotal.Color = totalCost.color;
        totalCost.displayMax.Value = totalCost.max;
    }

    /// <summary>
    /// メンバー6人分を一度にセットする.
    /// </summary>
    /// <param name="newMember">セットするメンバー</param>
    void SetParties(CharStatus[] newMember)
    {
        // Each entry is placed as a drop from the list into slot i, so newMember needs at least
        // six entries.
        invokeDnDfromSetParties = true;
        for (int i = 0; i < 6; i++)
            OnDragDrop(-1, i, newMember[i]);
        invokeDnDfromSetParties = false;

        UpdatePartySlot();
        UpdateTotalCost();
    }

    /// <summary>
    /// Static, so it is shared by every DeckSelectTask instance.
    /// </summary>
    private static bool invokeDnDfromSetParties = false;

    /// <summary>
    /// シーン上のDeckDetailTaskオブジェクト更新.
    /// </summary>
    void FindDetailPage()
    {
        var detObj = GameObject.Find("Detail");
        // Stays null when no object named Detail exists; OnDragDrop then skips opening the detail
        // page.
        detailPage = (detObj != null) ? detObj.GetComponent<DeckDetailTask>() : null;
    }


    /// <summary>
    /// Total cost involved datas.
    /// </summary>
    [Serializable]
    public class TotalCost
    {
        public DeckDisplayValue displayTotal;
        public DeckDisplayValue displayMax;
        /// <summary>
        /// colorSafe is used while total is at most max and colorOver once it goes past; for
        /// example, a total of 30 with a max of 30 is not over.
        /// </summary>
        public Color colorSafe;
        public Color colorOver;
        /// <summary>Total cost of current deck.</summary>
        [HideInInspector]
        public int total;
        /// <summary>Maximum total cost of current deck.</summary>
        public int max;

        /// <summary>Whether total cost over or not.</summary>
        public bool isOver { get { return total > max; } }
        /// <summary>Color according to wheter over or not.</summary>
        public Color color { get { return isOver ? colorOver : colorSafe; } }
    }

    /// <summary>
    /// ボタン種類
    /// </summary>
    enum ButtonType
    {
        /// <summary>
        /// These values index the buttons array in Start.
        /// </summary>
        Load = 0,
        Save = 1,
        Back = 2,
        Ok = 3
    }
}
