/*
 * Keeps a queue of ten upcoming target shapes and checks the player's swipe directions against the
 * first one. Awake builds a table of seven shapes, each a list of direction sequences. MStart then
 * filters them by the chosen level's excluded names and fills the queue from the grid's starting
 * shapes. When a swipe matches, the head is dropped and a weighted random pick is appended, so the
 * queue stays at ten. The first entry drives the target UI, the swipe check and the tutorial.
 * checkedShapeAndCorrect carries a match found during the swipe through to CheckShape at finger
 * up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

/// <summary>
/// Awake fetches this required ShapeSwipe from the same GameObject rather than relying on the
/// serialized reference.
/// </summary>
[RequireComponent(typeof(ShapeSwipe))]
public class ShapeManager : MonoBehaviour
{
	//=============================================================================
	//										VARIOUS - ENUMS
	//=============================================================================

	public enum direction
	{
		down,
		up,
		left,
		right,
		down_right,
		down_left,
		up_right,
		up_left
	}

	/// <summary>
	/// Each value cast to int indexes _Shapes, _ShapeNames and shapesAllowed, so all four must keep
	/// the same order.
	/// </summary>
	public enum ShapeNumbers
	{
		//EDIT HERE IF NEW ADDS
		Square,
		Z,
		Line,
		L,
		Corner,
		Dash,
		ThreeLine
	}

	//To add more randomness to the shapes
	private ShapeNumbers[] ShapeNumbersAllowedMoreThanTwo = new [] { ShapeNumbers.Dash, ShapeNumbers.Corner, ShapeNumbers.ThreeLine };

	/// <summary>
	/// Level data excludes shapes by these strings, so index 6 is matched as "3Line", not by the
	/// enum name ThreeLine.
	/// </summary>
	public static string[] _ShapeNames = new [] { "Square", "Z", "Line", "L", "Corner", "Dash", "3Line" };

	/// <summary>
	/// RandomShape uses this to decide whether a shape may appear a third time in a row; only Dash,
	/// Corner and ThreeLine return true.
	/// </summary>
	private bool IsAllowedMoreThanTwo(ShapeNumbers shape)
    {
		for (int s = 0; s < ShapeNumbersAllowedMoreThanTwo.Length; s++)
        {
			if (ShapeNumbersAllowedMoreThanTwo[s] == shape)
            {
				return true;
            }
        }

		return false;
    }

	//=============================================================================
	//										VARIOUS - SERIALIZEFIELDS
	//=============================================================================

	[SerializeField] private Shape CurrentShapeNow = null;
	[SerializeField] private XManager XManagerScript = null;
	[SerializeField] private ShapeSwipe _ShapeSwipe;
	[SerializeField] private UITargetShape _TargetShapes;
	[SerializeField] private Game _Game;
	[SerializeField] private RoundManagerChecks _RMC;

	//=============================================================================
	//										VARIOUS - VARIABLES
	//=============================================================================

	//the shapes
	private Shape[] _Shapes = new Shape[7];

	//what shape is allowed at the moment
	private bool[] shapesAllowed = new [] { true, true, true, true, true, true, true };

	//the list for the next shapes
	private List<int> _nextShape = new List<int>();

	/// <summary>
	/// Holds the enum indices of the shapes the current level allows, in ascending enum order.
	/// </summary>
	private List<int> availableShapes = new List<int>(); //by ints, for better random compatibility!

	private List<ShapeNumbers> availableShapesByShapes = new List<ShapeNumbers>();

	public int shapeColour = 0;

	private bool checkingShape = false;
	/// <summary>
	/// Set by CheckingTheShape on a match and read by CheckShape at finger up, which then skips
	/// re-checking.
	/// </summary>
	public bool checkedShapeAndCorrect = false;

	private int maxRangeRange;

	//****************
	//*Manage Shapes**
	//****************

	//add the shapes to the script
	private void Awake()
	{
		_ShapeSwipe = gameObject.GetComponent<ShapeSwipe>();

		AddPossibleShapes();
	}

	internal Shape[] _Shapes_
	{
		get { return _Shapes; }
	}

	//manage lists

	public bool CheckingShape { get { return checkingShape; } set { checkingShape = value; } }

	/// <summary>
	/// TargetShape, ShapeNum and CurrentShape all read the queue head, so they need MStart to have
	/// filled _nextShape first.
	/// </summary>
	public string TargetShape
	{
		get { return _ShapeNames[_nextShape[0]]; }
	}

	public ShapeSwipe _ShapeSwipe_
	{
		get { return _ShapeSwipe; }
	}

	public int ShapeNum
	{
		get { return _nextShape[0]; }
	}

	public Shape CurrentShape
	{
		get { return _Shapes[_nextShape[0]]; }
	}

	public Shape GetShapeByType(ShapeNumbers shapeNum)
    {
		return _Shapes[(int)shapeNum];
	}

	/// <summary>
	/// Returns the index of the available shape with the fewest minimum swipes; because of &lt;=, a
	/// tie goes to the later shape. With an empty list it returns 0, the Square index.
	/// </summary>
	internal int GetLowestValue
    {
        get
        {
            int lowest = 10;
			int type = 0;

			for (int i = 0; i < availableShapesByShapes.Count; i++)
            {
				if (GetShapeByType(availableShapesByShapes[i]).lowestShapeNumSwipes <= lowest)
				{
					lowest = GetShapeByType(availableShapesByShapes[i]).lowestShapeNumSwipes;
					type = (int)availableShapesByShapes[i];
				}
			}

			return type;
		}
    }

	internal List<int> AvailableShapes
	{
		get { return availableShapes; }
	}

	/// <summary>
	/// CheckAvailableShapes must run before the queue is filled, because later random picks draw
	/// only from availableShapes.
	/// </summary>
	internal void MStart()
	{
		//check the available shapes
		CheckAvailableShapes();

		//the gameboard shapes
		_nextShape.Clear();

		SetNormalCols();
	}

	private void SetNormalCols()
	{
		//Set up the columns
		int count = 0;
		int[] start = new int[10];
		// The out parameter replaces the array created above; ten entries are then read from it.
		_Game._XManScript_._GridLevel.LoadStartingShapes(out start);

		_nextShape.Clear();

		for (; count < 10; count++)
		{
			_nextShape.Add(start[count]);

			if (count == 0)
			{
				// Only the first queued shape is sent to the target UI as its starting shape.
				_TargetShapes.InitiateShapes(start[count]);
			}
		}
	}

	/// <summary>
	/// Each Add method writes to the _Shapes slot equal to its enum value, so the call order here
	/// does not matter.
	/// </summary>
	private void AddPossibleShapes()
	{
		AddSquare();
		AddZ();
		AddLine();
		AddL();
		AddCorner();
		AddDash();
		Add3Line();
	}

	internal void CheckAvailableShapes()
    {
		availableShapesByShapes.Clear();
		availableShapes.Clear();

		//in data
		LevelStatManager.LevelInfo data = _RMC.chosenLevel;

		//by strings
		List<string> shapeNames = new List<string>();
		for (int i = 0; i < _ShapeNames.Length; i++)
		{
			shapeNames.Add(_ShapeNames[i]);
		}

		//Remove from those in list
		for (int i = 0; i < data.shapesNOTToInclude.Length; i++)
        {
			// List.Remove drops only the first match and ignores names that are not present.
			// Unknown or repeated exclusions therefore change nothing.
			shapeNames.Remove(data.shapesNOTToInclude[i]);
		}

		//move to the other script
		for (int i = 0; i < shapeNames.Count; i++)
		{
			// The names are mapped back to their enum indices. For example, excluding "Z" and
			// "3Line" leaves {0, 2, 3, 4, 5}.
			availableShapes.Add(Array.IndexOf(_ShapeNames, shapeNames[i]));
			availableShapesByShapes.Add((ShapeNumbers)availableShapes[i]);
		}

		StartCoroutine(_TargetShapes.SetInitiateShapes());
	}


	///////////////////////////////////
	//****************
	//*Directions
	//****************
	/////////////////////////////////

	private void AddSquare()
	{
		// Each row is one accepted swipe order: a loop starting in any of four directions, turning
		// either way, for 8 rows.
		direction[,] dir = new [,]
		{{direction.right, direction.down, direction.left, direction.up },
			{direction.down, direction.left, direction.up, direction.right},
			{direction.left, direction.up, direction.right,direction.down},
			{direction.up, direction.right, direction.down,direction.left},
			{direction.right, direction.up, direction.left,direction.down},
			{direction.up,direction.left,direction.down,direction.right},
			{direction.left, direction.down, direction.right,direction.up},
			{direction.down, direction.right, direction.up, direction.left}}; //edit always here if changes!!!

		const int combinations = 8;
		// Square accepts both a 3-swipe and a 4-swipe path; lowest and highest bound the swipe
		// count CheckingTheShape accepts.
		int[] lengths = new [] { 3, 4 };
		int lowest = 3;
		int highest = 4;

		// This value is handed to Shape as its random setting; RandomShape reads the shape's
		// weight through GetRandomChance.
		const int rand = 45;

		_Shapes[0] = new Shape(ShapeNumbers.Square, dir, combinations, lengths, lowest, highest, rand);
	}

	private void AddZ()
	{
		// A Z is two parallel moves joined by a perpendicular one, in 8 orientations; every row
		// must be as long as the largest entry in lengths.
		direction[,] dir = new [,]
		{{direction.down, direction.right, direction.down },
			{direction.right, direction.up, direction.right},
			{direction.up, direction.left, direction.up},
			{direction.left, direction.down, direction.left},
			{direction.up, direction.right, direction.up},
			{direction.down,direction.left,direction.down},
			{direction.right, direction.down, direction.right},
			{direction.left, direction.up, direction.left}}; //edit always here if changes!!!

		const int combinations = 8;
		int[] lengths = new [] { 3 };

		const int rand = 55;

		_Shapes[1] = new Shape(ShapeNumbers.Z, dir, combinations, lengths, 3, 3, rand);
	}

	private void AddLine()
	{
		direction[,] dir = new [,]
		{{direction.down, direction.down, direction.down },
			{direction.up, direction.up, direction.up},
			{direction.left, direction.left, direction.left},
			{direction.right,direction.right, direction.right}}; //edit always here if changes!!!

		const int combinations = 4;
		int[] lengths = new [] { 3 };

		const int rand = 65;

		_Shapes[2] = new Shape(ShapeNumbers.Line, dir, combinations, lengths, 3, 3, rand);
	}

	private void Add3Line()
    {
		direction[,] dir = new[,]
		{{direction.down, direction.down },
			{direction.up, direction.up},
			{direction.left, direction.left},
			{direction.right,direction.right}};

		const int combinations = 4;
		int[] lengths = new[] { 2 };

		const int rand = 80;

		_Shapes[6] = new Shape(ShapeNumbers.ThreeLine, dir, combinations, lengths, 2, 2, rand);
	}

	private void AddL()
	{
		direction[,] dir = new [,]
		{
			{direction.down, direction.down, direction.right},
			{direction.down, direction.left, direction.left},
			{direction.right, direction.down, direction.down},
			{direction.up, direction.right, direction.right},
			{direction.left, direction.up, direction.up},
			{direction.right,direction.right, direction.up},
			{direction.up, direction.up, direction.left},
			{direction.left, direction.left, direction.down},
			{direction.down, direction.down, direction.left},
			{direction.right, direction.right, direction.down},
			{direction.up, direction.up, direction.right},
			{direction.left, direction.left, direction.up},
			{direction.left, direction.down, direction.down},
			{direction.down, direction.right, direction.right},
			{direction.right, direction.up, direction.up},
			{direction.up, direction.left, direction.left}
		};

		// The 16 rows hold each L orientation with the long leg either first or last.
		const int combinations = 16;
		int[] lengths = new [] { 3 };

		const int rand = 70;

		_Shapes[3] = new Shape(ShapeNumbers.L, dir, combinations, lengths, 3, 3, rand);
	}

	private void AddCorner()
    {
		direction[,] dir = new[,]
		{
			{ direction.right, direction.up},
			{ direction.right, direction.down},
			{ direction.down, direction.left},
			{ direction.down, direction.right},
			{ direction.left, direction.up},
			{ direction.left, direction.down},
			{ direction.up, direction.left},
			{ direction.up, direction.right},
		};

		const int combinations = 8;
		int[] lengths = new[] { 2 };

		const int rand = 80;

		_Shapes[4] = new Shape(ShapeNumbers.Corner, dir, combinations, lengths, 2, 2, rand);
	}

	private void AddDash()
    {
		direction[,] dir = new[,]
		{
			{ direction.right },
			{ direction.left },
			{ direction.up },
			{ direction.down }
		};

		const int combinations = 4;
		int[] lengths = new[] { 1 };

		const int rand = 100;

		_Shapes[5] = new Shape(ShapeNumbers.Dash, dir, combinations, lengths, 1, 1, rand);
	}

	/// <summary>
	/// The head must be removed before RandomShape runs, because RandomShape compares the last two
	/// entries. Removing one and adding one keeps the queue at ten.
	/// </summary>
	private void FoundShape()
	{
		_Game._Sound_.PlaySplat();

		CheckingShape = false;

		//Remove the first one, and check the next one for next shape

		_nextShape.RemoveAt(0);

		RandomShape();

		// The UI is told the new head, which is the next target after the removal.
		StartCoroutine(_TargetShapes.ShowNextShape(_nextShape[0]));
	}

    private void RandomShape()
    {
		List<int> availableShapes_Temporary = new List<int>();

		availableShapes_Temporary.AddRange(availableShapes);

		// Needs at least two entries, which always holds because the queue is refilled to ten. For
		// example, with ...Z, Z at the end, Z is left out of this pick unless it is the only
		// available shape.
		if (_nextShape[_nextShape.Count - 1] == _nextShape[_nextShape.Count - 2]) //if 2 backs in row = same, don't take the same again
        {
			int shape = _nextShape[_nextShape.Count - 1];

            if (!IsAllowedMoreThanTwo((ShapeNumbers)shape) && availableShapes.Count > 1)
			{
				availableShapes_Temporary.Remove(shape);
			}
		}

		int low = 0;
		int high = 0;

		//Update Normal Rand for shapes before pick the shape
		for (int i = 0; i < availableShapes_Temporary.Count; i++)
		{
			// Gives each candidate consecutive cumulative bounds. With chances of 45 and 55, the
			// bounds are (0,45) and (45,100), and high ends at 100.
			low = high;
			high += _Shapes[availableShapes_Temporary[i]].GetRandomChance();
			_Shapes[availableShapes_Temporary[i]].SetRandomRange(low, high);
		}

		//make random num
		int r = UnityEngine.Random.Range(0, high);

		//set the next shape
		int nextShape = 0;

		for (int i = 0; i < availableShapes_Temporary.Count; i++)
		{
			// Random.Range with ints excludes the maximum, so r runs from 0 to high-1. If r fits
			// more than one range, the last match wins because nextShape is overwritten.
			if (r >= _Shapes[availableShapes_Temporary[i]].GetRandomRangeMin() && r <= _Shapes[availableShapes_Temporary[i]].GetRandomRangeMax())
			{
				nextShape = i;
			}
		}

		_nextShape.Add(availableShapes_Temporary[nextShape]);
	}

	//make a shape not allowed
	public void DisableShape(int shape)
	{
		// A disabled shape is still queued by RandomShape, but CheckingTheShape cannot match it
		// until RoundReset.
		shapesAllowed[shape] = false;
	}

	//only checks shapes
	public void CheckCorrectShape(List<direction> combination, List<GridCell> cellCombination)
	{
		// Only gives feedback during a swipe; the queue advances only through CheckShape.
		if (CheckingTheShape(combination, cellCombination))
		{
			VibrateManager._VM.Vibrate("SwipeCorrect", 1);
		}
	}

	//for tutorial, set field "checkedShapeAndCorrect"
	public bool CheckingTheShape(List<direction> combination, List<GridCell> cellCombination)
	{
		bool foundShape = false;
		int check = 0;

		direction[] usercombination = new direction[combination.Count];


		//there's a combination between lowestShapeNumSwipes and highestShapeNumSwipes

		int high = CurrentShape.highestShapeNumSwipes;
		int low = CurrentShape.lowestShapeNumSwipes;

		// A swipe count outside the head shape's [lowest, highest] range fails at once and clears
		// the flag. An in-range swipe that matches nothing returns false and leaves the flag
		// unchanged.
		if (combination.Count >= low && combination.Count <= high)
		{
			for (int i = 0; i < combination.Count; i++)
			{
				usercombination[i] = combination[i];
			}

			if (true)
			{
				//which shape to check?
				int shapeIndex = _nextShape[0];

				//which type of that shape?
				for (int i = 0; i < _Shapes[shapeIndex].numberOfCombination; i++)
				{
					if (shapesAllowed[shapeIndex])
					{
						if (foundShape)
							break;

						for (int j = 0; j < _Shapes[shapeIndex].combinationLength.Length; j++)
						{
							if (foundShape)
								break;

							// Compares the user's k-th direction with the k-th of row i. The first
							// mismatch resets check and moves on to the next length or row.
							for (int k = 0; k < _Shapes[shapeIndex].combinationLength[j]; k++)
							{
								if (foundShape)
									break;

								if (_Shapes[shapeIndex].swipeCombination[i, k] == usercombination[k])
								{
									check++;

									// A match needs check to cover the whole user swipe and to
									// equal the length being tested. For example, a Square swiped
									// right, down, left matches row 0 at length 3.
									if (check >= usercombination.Length && check == _Shapes[shapeIndex].combinationLength[j])
									{
                                        if (low != high)
                                        {
											// For a 4-swipe Square, check is still 3 from the
											// length-3 pass. It reaches 4 on the first step of the
											// length-4 pass, so the last direction is compared
											// separately.
											if (check >= low && usercombination.Length == high)
                                            {
												// This compares the last step: for a square with a
												// 3–4 range, the fourth swipe.
												if (_Shapes[shapeIndex].swipeCombination[i, usercombination.Length - 1] == usercombination[usercombination.Length - 1])
                                                {
													checkedShapeAndCorrect = true;

													return true;
												}
											}
											else
											{
												checkedShapeAndCorrect = true;

												return true;
											}
										}
										else //yes
										{
											checkedShapeAndCorrect = true;

											return true;
                                        }
                                    }
								}
								else
								{
									// Any mismatch resets the count, so a row only counts when
									// every step from the first one agrees.
									check = 0;
									break;
								}
							}
						}
					}
				}
			}
		}
        else
        {
			checkedShapeAndCorrect = false;

			return false;
        }

		return false;
	}

	//only call at finger up
	public void CheckShape(List<direction> combination, ref List<GridCell> cellCombination, out bool foundShape)
	{
		// If the swipe was already confirmed during the drag, it counts without a re-check, and
		// tutorial highlight steps can complete.
		if (checkedShapeAndCorrect) //this value should be set when the tut manager is active
		{
			foundShape = true;

			FoundShape();
			// FoundShape runs first, so the new target is already queued when XManager processes
			// the swiped cells.
			StartCoroutine(XManagerScript.ShapeFound(cellCombination, true, false));

			VibrateManager._VM.Vibrate("NormalSwipe", cellCombination.Count);

			if (_Game.IsPlayTutorial)
			{
				if (_Game._TutHL.GetCurrentTutInput == TutorialHighlight.PlayerInput.AI || _Game._TutHL.GetCurrentTutInput == TutorialHighlight.PlayerInput.User)
				{
					_Game.TutorialHighlightComplete();
				}
			}

			_RMC.ShapeSwiped();

			return;
		}

		//Normal
		if (CheckingTheShape(combination, cellCombination))  //if combination
		{
			foundShape = true;

			FoundShape();
			StartCoroutine(XManagerScript.ShapeFound(cellCombination, true, false));

			VibrateManager._VM.Vibrate("NormalSwipe", cellCombination.Count);
			_RMC.ShapeSwiped();
			return;
		}

		////No combinations found
		
		_TargetShapes.WrongShape(); //wrong
		// On failure the shape queue is left unchanged, so the same target stays active.
		foundShape = false;

		//off if finger up
		List<GridCell> remDupli = new List<GridCell>(cellCombination.Distinct());

		// Distinct ensures each grid cell gets SwipeOff once, even when the path visited it more
		// than once.
		Reset();

		for (int i = 0; i < remDupli.Count; i++)
		{
			remDupli[i]._X_.SwipeOff();
		}
	}

	public void Reset()
	{
		// Also clears the game's swiping flag, so a new swipe can begin.
		checkedShapeAndCorrect = false;
		CheckingShape = false;
		_Game.ShapeSwiping = false;
	}

	public void RoundReset()
	{
		// Every shape, ThreeLine (index 6) too, is allowed again for the new round.
		shapesAllowed[0] = true;
		shapesAllowed[1] = true;
		shapesAllowed[2] = true;
		shapesAllowed[3] = true;
		shapesAllowed[4] = true;
		shapesAllowed[5] = true;
		shapesAllowed[6] = true;

		// Stops coroutines started through this component, such as ShowNextShape and ShapeFound,
		// so none carry over into the next round.
		StopAllCoroutines();
	}
}
