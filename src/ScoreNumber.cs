/*
 * Holds an inspector-assigned array of UILabel references; its Start method does nothing.
 */
using UnityEngine;

public class ScoreNumber : MonoBehaviour {

	public UILabel[] m_Label;
	void Start () {
	
	}

}
