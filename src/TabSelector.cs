/*
 * A plain GenericUIPanel; MenuContentConsole toggles its ShowPanel for tab focus.
 */
using GenericUI;
using UnityEngine;

public class TabSelector : GenericUIPanel
{

}
