/// <summary>
/// A puppet able to play a celebration animation by its state name.
/// </summary>
public interface Celebration
{
    void PlayAnimation(string _AnimationName);
}

public interface IPinchController
{
    void OnPinchIn(float _Offset);
    void OnPinchOut(float _Offset);
}

/// <summary>
/// Raised by a list button with its index.
/// </summary>
public delegate void OnButtonClicked(int _ID);
