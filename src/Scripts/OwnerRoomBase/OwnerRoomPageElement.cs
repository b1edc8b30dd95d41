/*
 * An empty subclass that adds nothing to Paging.PageElement.
 */
using UnityEngine;

public class ownerRoomPageElement : Paging.PageElement
{
	
}
