// Stand-in for NGUI's UILabel: a component that holds the text shown on screen.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}
