/*
 * Test harness: an on-screen button loads the event chosen by the three inspector numbers through
 * EventDirector.LoadLevel. It then logs when loading completes and when the finish callback fires.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Eventテスト用の、読み込み枠
/// </summary>
public class EventTestTask : MonoBehaviour
{
    public int scenarioNo;
    public int chapterNo;
    public int eventNo;

    void Start()
    {
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 96, 32), "Event Start"))
        {
            // Each click starts another load.
            StartCoroutine(LoadEventAndWaitTest());
        }
    }

    // このメソッドがコルーチンになります
    IEnumerator LoadEventTest()
    {
        // シーンを非同期で読み込む
        AsyncOperation async = EventDirector.LoadLevel(scenarioNo, chapterNo, eventNo, DisplayWhenEventFinished);

        // 読み込みが終わるまで待機する
        yield return async;

        // 読み込み完了後に处理が来ます
        Debug.Log("Loading complete");
    }

    public void DisplayWhenEventFinished()
    {
        print("Catch the signal!!");
    }

    // このメソッドがコルーチンになります
    IEnumerator LoadEventAndWaitTest()
    {
        // Captured by the callback below; after loading, the loop polls it once per frame until
        // the event signals its end.
        bool finishFlag = false;

        // シーンを非同期で読み込む
        AsyncOperation async = EventDirector.LoadLevel(scenarioNo, chapterNo, eventNo, delegate() {
            finishFlag = true;
        });

        // 読み込みが終わるまで待機する
        yield return async;

        Debug.Log("Loading complete");

        while (!finishFlag)
        {
            yield return null;
        }

        Debug.Log("Finish!!");
    }
}
