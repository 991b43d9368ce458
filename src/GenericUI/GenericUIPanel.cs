/*
 * Concrete panel with no additions, so GenericUIBase can be attached as a component.
 */
namespace GenericUI
{
	using UnityEngine;
	public class GenericUIPanel : GenericUIBase
	{
	}
}
