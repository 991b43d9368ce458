/*
 * Takes all of its button behaviour from BaseBTN; its own Start does nothing.
 */
using UnityEngine;

public class ResetBTN : BaseBTN
{
   private void Start() 
   {

      
   }
}
