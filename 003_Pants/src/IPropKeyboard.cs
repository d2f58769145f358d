/*
 * Contract for objects that receive keyboard text through KeyboardInput.
 */
using UnityEngine;

public interface IPropKeyboard
{
    void KeyboardInput(string inputString);
}
