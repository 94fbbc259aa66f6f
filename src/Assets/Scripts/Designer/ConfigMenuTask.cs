/*
 * Runs the config menu scene. Start shows a mask while the selected title background scene loads
 * additively, then hides it, fades in, and only then wires the rename, volume, network and return
 * buttons. The first three play a decide sound and open their panel; return plays a cancel sound
 * and fades out to the TitleMenu scene. isBusy blocks all buttons once that transition begins.
 */
using UnityEngine;
using System.Collections;

public class ConfigMenuTask : MonoBehaviour
{
    public UIButton mask;
    public UIButton renameButton;
    public UIButton volumeButton;
    public UIButton networkButton;
    public UIButton returnButton;
    public NameInput nameInput;
    public VolumeControl volumeControler;
    public NetworkSetting networkSetting;
    public bool isAbleAnimaton = false;
    float fadeTime = 0.2f;
    SoundManager soundManager;
    bool isBusy = false;
    public string[] bgScenes = new string[1];

    IEnumerator Start()
    {
        this.soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;

        this.mask.Hide(false);
        
        TitleBgSelector bgSelector = (TitleBgSelector)FindObjectOfType(typeof(TitleBgSelector));
        if (bgSelector == null)
        {
            // Without an existing selector a new one is created, so its selected scene can still
            // be loaded.
            bgSelector = new GameObject("Title BG Selector").AddComponent<TitleBgSelector>();
        }
        // Yielding the async load keeps the mask up, and the buttons unwired, until the background
        // scene finishes.
        yield return Application.LoadLevelAdditiveAsync(bgSelector.selected);

        this.mask.Hide(true);
        
        FadeManager.Fade(Color.clear, fadeTime);

        renameButton.AddValueChangedDelegate(OnRenameButton);
        volumeButton.AddValueChangedDelegate(OnVolumeButton);
        networkButton.AddValueChangedDelegate(OnNetworkButton);
        returnButton.AddValueChangedDelegate(OnReturnButton);            
    }

    void OnRenameButton(IUIObject obj)
    {
        if (isBusy) return;
        if (this.soundManager) this.soundManager.DecideSE();
        if (this.nameInput) this.nameInput.Show(true);
    }

    void OnVolumeButton(IUIObject obj)
    {
        if (isBusy) return;
        if (this.soundManager) this.soundManager.DecideSE();
        if (this.volumeControler) this.volumeControler.Show(true);
    }

    void OnNetworkButton(IUIObject obj)
    {
        if (isBusy) return;
        if (this.soundManager) this.soundManager.DecideSE();
        if (this.networkSetting) this.networkSetting.Show(true);
    }

    void OnReturnButton(IUIObject obj)
    {
        if (isBusy) return;
        if (this.soundManager) this.soundManager.CancelSE();
        StartCoroutine(GoNextScene("TitleMenu", fadeTime));
    }

    IEnumerator GoNextScene(string scene, float faoutTime)
    {
        // The isBusy check stops a second return press from starting another fade and load.
        if (!isBusy)
        {
            isBusy = true;
            FadeManager.Fade(Color.black, faoutTime);
            yield return new WaitForSeconds(faoutTime);
            Application.LoadLevel(scene);
            isBusy = false;
        }
    }
}
