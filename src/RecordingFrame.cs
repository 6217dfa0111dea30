/*
 * Holds one recorded replay frame: the time it was taken, the inputs captured then, and named
 * string properties kept in sync. InputInfo describes one input as either an axis value or a
 * button state, and its equality compares only the value that fits its kind.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecordingFrame
{
    public float recordTime;
    public List<InputInfo> inputs = new List<InputInfo>();
    public List<FrameProperty> syncedProperties = new List<FrameProperty>();
}

[System.Serializable]
public class InputInfo
{
    public string inputName;
    public bool isAxis;
    [HideInInspector] public bool buttonState;
    [HideInInspector] public float axisValue;
    /// <summary>
    /// -1 means no mouse button; the default constructor sets it too.
    /// </summary>
    [HideInInspector] public int mouseButtonNum = -1;

    public InputInfo()
    {
        inputName = "";
        mouseButtonNum = -1;
        isAxis = false;
        buttonState = false;
        axisValue = 0;
    }

    /// <summary>
    /// Every field is a value type or a string, so the copy can be changed without touching the
    /// source.
    /// </summary>
    public InputInfo(InputInfo toCopy)
    {
        inputName = toCopy.inputName;
        isAxis = toCopy.isAxis;
        mouseButtonNum = toCopy.mouseButtonNum;
        buttonState = toCopy.buttonState;
        axisValue = toCopy.axisValue;
    }

    public override bool Equals(object obj)
    {
        InputInfo info = obj as InputInfo;
        return Equals(info);
    }

    public bool Equals(InputInfo other)
    {
        if (other == null) return false;
        if (inputName != other.inputName || isAxis != other.isAxis || mouseButtonNum != other.mouseButtonNum) return false;
        // Only the value for the input's kind is compared, so two axis inputs at 0.5 with
        // different buttonState are equal.
        if (isAxis) return axisValue == other.axisValue;
        else return buttonState == other.buttonState;
    }

    public override int GetHashCode()
    {
        return (inputName + isAxis + mouseButtonNum).GetHashCode();
    }
}

public struct FrameProperty
{
    public string name;
    public string property;

    public FrameProperty(string name, string property)
    {
        this.name = name;
        this.property = property;
    }
}
