//manages stats for a level
using UnityEngine;

using SavingSystem;
using System;
public partial class LevelStatManager
{
    /// <summary>
    /// Holds one round's settings and exposes them only through explicit interface implementations,
    /// so callers must cast to BubbleFeature, GlassFeature, DefeatConditions or WinConditions to
    /// read them. Only swipeCount and the colour targets are serialized; the bubble and glass
    /// values come from SetBubbles and SetGlass at runtime.
    /// </summary>
    [Serializable]
    public class RoundStats : BubbleFeature, DefeatConditions, WinConditions , GlassFeature
    {
        #region interfaced variables      

        bool hasBubbles;
        bool hasGlass;
        int numberOfBubblesToPop;
        int numberOfGlass;
        int[] numberOfGlassPerColours ;

        #endregion
        #region defeat conditions interface methods
        /// <summary>
        /// Also readable and writable without a cast through NumberOfSwipes.
        /// </summary>
        [SerializeField] int swipeCount;

        bool BubbleFeature.hasBubbles
        {
            get => hasBubbles;
        }

        bool GlassFeature.hasGlass
        {
            get => hasGlass;
        }

        int BubbleFeature.numberOfBubblesToPop
        {
            get => numberOfBubblesToPop;
        }

        int GlassFeature.numberOfGlass
        {
            get => numberOfGlass;
        }
        int[] GlassFeature.numberOfGlassPerColours
        {
            get => numberOfGlassPerColours;
        }

        int DefeatConditions.swipeCount
        {
            get => swipeCount;
        }
        #endregion 
        #region win conditions interface variables

        [SerializeField] int colour1;
        [SerializeField] int colour2;
        [SerializeField] int colour3;
        [SerializeField] int colour4;
        int WinConditions.colourTarget1 { get => colour1; }

        int WinConditions.colourTarget4 { get => colour4; }

        int WinConditions.colourTarget3 { get => colour3; }

        int WinConditions.colourTarget2 { get => colour2; }
        #endregion
        #region interfaced methods


        /// <summary>
        /// hasBubbles is derived from the count: 3 gives true, while 0 or any negative number gives
        /// false.
        /// </summary>
        internal void SetBubbles(int _numberOfBubbles)
        {
            numberOfBubblesToPop = _numberOfBubbles;
            if (_numberOfBubbles > 0)
            {
                hasBubbles = true;
            }
            else
            {
                hasBubbles = false;
            }
        }

        /// <summary>
        /// The per-colour array is kept as passed, and hasGlass depends only on the total, so a
        /// total of 0 gives false even if the array holds positive entries.
        /// </summary>
        internal void SetGlass(int glass, int[] glassByColours)
        {
            numberOfGlass = glass;
            numberOfGlassPerColours = glassByColours;
            if(glass>0)
            {
                hasGlass = true;
            }
            else
            {
                hasGlass = false;
            }
        }
        /// <summary>
        /// Returns true when colour v has at least one glass. SetGlass must have stored an array
        /// first, and v must be a valid index into it.
        /// </summary>
        bool GlassFeature.GetIsInIce(int v)
        {
            if(numberOfGlassPerColours[v]>0)
            {
                return true;
            }
            return false;
        }
    
        #endregion

        public int NumberOfSwipes { get => swipeCount; set => swipeCount = value; }
    }
}
