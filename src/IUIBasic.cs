using UnityEngine;

/// <summary>
/// A popup that BackBtn can close when it is on top of the stack.
/// </summary>
public interface IUIBasic
{
    void Close();
}
