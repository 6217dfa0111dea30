/*
 * Records a bike's run frame by frame, or plays one back. While recording, each frame keeps the
 * level time, the bike's four controls as button inputs, and the body's position and rotation as
 * synced properties; Stop returns the run as text, one frame a line. While playing, the clock starts
 * at the given time and runs with game time, and this object takes the position and rotation of the
 * last frame it has reached.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class InputVCR : MonoBehaviour
{
    public enum InputVCRMode { Passthru, Record, Playback }

    public InputVCRMode mode = InputVCRMode.Passthru;

    private Motorcycle_Controller _Bike;
    private List<RecordingFrame> _Frames = new List<RecordingFrame>();
    private int _CurrentFrame;
    private float _PlaybackTime;

    public void Record(Motorcycle_Controller bike)
    {
        _Bike = bike;
        _Frames = new List<RecordingFrame>();
        mode = InputVCRMode.Record;
    }

    public string Stop()
    {
        mode = InputVCRMode.Passthru;

        StringBuilder _text = new StringBuilder();
        foreach (RecordingFrame frame in _Frames)
        {
            _text.Append(frame.recordTime.ToString(CultureInfo.InvariantCulture));
            foreach (InputInfo input in frame.inputs)
                _text.Append(";" + input.inputName + "=" + input.buttonState);
            foreach (FrameProperty property in frame.syncedProperties)
                _text.Append(";" + property.name + "=" + property.property);
            _text.Append("\n");
        }
        return _text.ToString();
    }

    public void Play(string recording, float startTime)
    {
        _Frames = new List<RecordingFrame>();
        foreach (string line in recording.Split('\n'))
        {
            if (line.Length == 0)
                continue;

            string[] parts = line.Split(';');
            RecordingFrame frame = new RecordingFrame();
            frame.recordTime = float.Parse(parts[0], CultureInfo.InvariantCulture);
            for (int i = 1; i < parts.Length; i++)
            {
                string[] pair = parts[i].Split('=');
                bool state;
                if (bool.TryParse(pair[1], out state))
                    frame.inputs.Add(Button(pair[0], state));
                else
                    frame.syncedProperties.Add(new FrameProperty(pair[0], pair[1]));
            }
            _Frames.Add(frame);
        }

        _CurrentFrame = 0;
        _PlaybackTime = startTime;
        mode = InputVCRMode.Playback;
        ApplyFrame();
    }

    void Update()
    {
        if (mode == InputVCRMode.Record)
        {
            RecordingFrame frame = new RecordingFrame();
            frame.recordTime = MenuManager.Instance._LevelTimer;
            frame.inputs.Add(Button("accelerate", _Bike.accelerate));
            frame.inputs.Add(Button("brake", _Bike.brake));
            frame.inputs.Add(Button("left", _Bike.left));
            frame.inputs.Add(Button("right", _Bike.right));
            frame.syncedProperties.Add(new FrameProperty("position", Format(_Bike.body.transform.position.x, _Bike.body.transform.position.y, _Bike.body.transform.position.z)));
            Quaternion _rotation = _Bike.body.transform.rotation;
            frame.syncedProperties.Add(new FrameProperty("rotation", Format(_rotation.x, _rotation.y, _rotation.z, _rotation.w)));
            _Frames.Add(frame);
        }
        else if (mode == InputVCRMode.Playback)
        {
            _PlaybackTime += Time.deltaTime;
            ApplyFrame();
        }
    }

    // Moves to the last frame recorded at or before the playback time.
    void ApplyFrame()
    {
        while (_CurrentFrame + 1 < _Frames.Count && _Frames[_CurrentFrame + 1].recordTime <= _PlaybackTime)
            _CurrentFrame++;

        if (_CurrentFrame >= _Frames.Count)
            return;

        foreach (FrameProperty property in _Frames[_CurrentFrame].syncedProperties)
        {
            float[] v = Parse(property.property);
            if (property.name == "position")
                transform.position = new Vector3(v[0], v[1], v[2]);
            else if (property.name == "rotation")
                transform.rotation = new Quaternion(v[0], v[1], v[2], v[3]);
        }
    }

    static InputInfo Button(string name, bool state)
    {
        InputInfo input = new InputInfo();
        input.inputName = name;
        input.buttonState = state;
        return input;
    }

    static string Format(params float[] values)
    {
        string[] parts = new string[values.Length];
        for (int i = 0; i < values.Length; i++)
            parts[i] = values[i].ToString(CultureInfo.InvariantCulture);
        return string.Join(",", parts);
    }

    static float[] Parse(string text)
    {
        string[] parts = text.Split(',');
        float[] values = new float[parts.Length];
        for (int i = 0; i < parts.Length; i++)
            values[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
        return values;
    }
}
