/*
 * Inherits EndScreen's show and hide behaviour unchanged and adds no members of its own.
 */
using UnityEngine;

public class DemoEndScreen : EndScreen
{

}
