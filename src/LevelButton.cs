/*
 * Holds only a private state field; nothing reads or sets it.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {

	private int buttonState;


}
