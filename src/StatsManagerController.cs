/*
 * Adds nothing to StatsBase; all its behaviour comes from the base class.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class StatsManagerController : StatsBase {

}
