/*
 * Declares an empty class GameTools that holds no members.
 */
using UnityEngine;

public class GameTools
{
}
