/*
 * Records the player's run and plays the last one back as a ghost. StartRecording puts an InputVCR
 * on the player's bike at GO, and StopRecording keeps what it recorded under "recording". StartPlay
 * replaces any ghost with a new one from playbackCharacterPrefab when a run is kept, starting from
 * the time SavePlayTime kept under "currentTime" at the last checkpoint.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour
{
    public InputVCR playbackCharacterPrefab;

    private InputVCR _Recorder;
    private InputVCR _Ghost;

    public void StartRecording()
    {
        if (Motorcycle_Controller.Instance == null)
            return;

        _Recorder = Motorcycle_Controller.Instance.gameObject.AddComponent<InputVCR>();
        _Recorder.Record(Motorcycle_Controller.Instance);
    }

    public void StopRecording()
    {
        if (_Recorder == null)
            return;

        PlayerPrefs.SetString("recording", _Recorder.Stop());
        PlayerPrefs.Save();
        Destroy(_Recorder);
    }

    public void StartPlay()
    {
        if (_Ghost != null)
            Destroy(_Ghost.gameObject);

        if (PlayerPrefs.HasKey("recording") && playbackCharacterPrefab != null)
        {
            _Ghost = Instantiate(playbackCharacterPrefab);
            _Ghost.Play(PlayerPrefs.GetString("recording"), PlayerPrefs.GetFloat("currentTime"));
        }
    }

    public void SavePlayTime()
    {
        PlayerPrefs.SetFloat("currentTime", MenuManager.Instance._LevelTimer);
        PlayerPrefs.Save();
    }
}
