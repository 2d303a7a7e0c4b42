/*
 * Holds inspector help fields, and a context menu command clears the Locked flag.
 */
using UnityEngine;

public class CFX_InspectorHelp : MonoBehaviour
{
	public bool Locked;
	public string Title;
	public string HelpText;
	
	public int MsgType;
		
	[ContextMenu("Unlock editing")]
	void Unlock()
	{
		Locked = false;
	}
}
