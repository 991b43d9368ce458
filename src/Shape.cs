using UnityEngine;

/// <summary>
/// THIS IS A CLASS USED TO STORE  ALL THE SHAPE RELEVANT INFORMATIONS.
///<para>THIS CLASS IS SIMPLE A DATA STRUCTURE</para>
/// </summary>
public class Shape
{
    internal ShapeManager.ShapeNumbers shapeName; // NAME OF THE SHAPE
    /// <summary>
    /// Each row is one accepted combination. combinationLength[row] tells how many entries in that
    /// row are used.
    /// </summary>
    internal ShapeManager.direction[,] swipeCombination; // THE COMBINATION OF SWIPES TO MAKE EACH SHAPE
    internal int[] combinationLength; // THE LENGTH OF EACH SWIPE COMBINATION
    internal int numberOfCombination; // NUMBER OF COMBINATION EACH SHAPE ACCEPT
    internal int lowestShapeNumSwipes, highestShapeNumSwipes; // NUMBER OF SWIPS THAT MAKES EACH SHAPE

    private int randomChance; //RANDOM CHANCE OF RANDOM COMBINATION
    int randomRangeMin; //CURRENT RANDOM RANGE MIN
	int randomRangeMax; //CURRENT RANDOM RANGE MAX

    internal int GetRandomChance()
    {
        return randomChance;
    }

    /// <summary>
    /// Set only from the constructor; there is no external setter.
    /// </summary>
    void SetRandomChance(int value)
    {
        randomChance = value;
    }
        

	internal Shape(ShapeManager.ShapeNumbers name, ShapeManager.direction[,] comb, int combNum,  int[] length, int lowest, int highest, int chance)
    {
        shapeName = name;
        swipeCombination = comb;
        numberOfCombination = combNum;
        combinationLength = length;
        lowestShapeNumSwipes = lowest;
        highestShapeNumSwipes = highest;
        SetRandomChance(chance);
    }

	internal int GetRandomRangeMin()
	{
		return randomRangeMin;
	}

	internal int GetRandomRangeMax()
	{
		return randomRangeMax;
	}

	/// <summary>
	/// The range starts at zero until this is called, and nothing checks that min is no greater
	/// than max.
	/// </summary>
	internal void SetRandomRange(int currentValue , int currentValueMax)
	{
		randomRangeMin = currentValue;
		randomRangeMax = currentValueMax;
	}

}
