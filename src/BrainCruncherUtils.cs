/*
 * Generates a running arithmetic chain: getOperation picks plus, minus, times or divide for the
 * previous result, and nextExpress builds an operand and a new result for that choice. Both use
 * getMaxRandom, whose bound follows GameParams.OPTION_MODE, and getStartValue draws a first value
 * with 5 and that bound as limits. For each of the four operations, nextExpress arranges that
 * preResult op element 0 gives element 1, exactly so when preResult is a whole number.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BrainCruncherUtils {
	public const float MAX_X_SCALE = 21;
	public const float VERY_EASY_TIME = 5;
	public const float EASY_TIME = 5;
	public const float MEDIUM_TIME = 5;
	public const float HARD_TIME = 5;
	public const int MAX_WRONG_ATTEMPTS = 2;
	
	public static float timePerQuestion = BrainCruncherUtils.EASY_TIME;
	
	/// <summary>
	/// Weights in _propOpe follow the order PLUS, SUB, MUL, DIV. Below 2, only plus and times can
	/// come out, half each. Otherwise the weights depend on whether preResult has a divisor between
	/// 1 and itself, and on whether it is above half of getMaxRandom.
	/// </summary>
	public static int getOperation(float preResult) {
		float[] _propOpe = {0.25f, 0.25f, 0.25f, 0.25f};
		
		if (preResult < 2) {
			_propOpe[0] = 0.5f;
			_propOpe[1] = 0;
			_propOpe[2] = 0.5f;
			_propOpe[3] = 0;
		} else {
			// Lists the divisors up to half of preResult, then preResult itself, so a count of 2
			// or less means no divisor between 1 and itself, e.g. 7 gives [1, 7].
			ArrayList _output = new ArrayList();
			
			// Caculate the output array
			for (int i=1; i<=(int)(preResult/2); ++i) {
				if (preResult%i == 0) {
					_output.Add((float)i);
				}
			}
			
			// Add preResult
			_output.Add(preResult);
			
			// Example: 7 in EASY mode (bound 55) is not above 27.5, so divide gets 0.1 and minus,
			// times and plus get 0.3 each.
			if (_output.Count <= 2) {
				_propOpe[3] = 0.1f; // Chance of dividing will = 10%
				
				if (preResult > getMaxRandom() / 2) {
					_propOpe[2] = 0.05f; // Chance of multiplying will = 5%
					
					// Split the rest 85% between addition and subtraction
					_propOpe[0] = _propOpe[1] = (1 - _propOpe[2] - _propOpe[3])/2;
				} else {
					_propOpe[1] = _propOpe[2] = (1 - _propOpe[3]) / 3;
					_propOpe[0] = 1 - _propOpe[1] - _propOpe[2] - _propOpe[3];
				}
			} else if (preResult > getMaxRandom() / 2) {
				_propOpe[2] = 0.05f; // Chance of multiplying will = 5%
					
				// Split the rest 95% between addition, subtraction and dividing
				_propOpe[1] = _propOpe[3] = (1 - _propOpe[2])/3;
				_propOpe[0] = 1 - _propOpe[1] - _propOpe[2] - _propOpe[3];
			} else {
				// Divide all operations the same in chance
				_propOpe[0] = _propOpe[1] = _propOpe[2] = _propOpe[3] = 0.25f;
			}
		}
		
		// Calculate the next operation
		// Generate the operation
		float rand = Random.value;	
		// Walks the cumulative weights: with 0.3, 0.3, 0.3, 0.1 and rand 0.65, the sum passes 0.3
		// and 0.6 and reaches 0.9 at times, so MUL is returned.
		float _startPoint = 0;
		
		_startPoint += _propOpe[0];
		if (rand <= _startPoint) {
			return ExpressionUtils.PLUS;
		}
		
		_startPoint += _propOpe[1];
		if (rand <= _startPoint) {
			return ExpressionUtils.SUB;
		}
		
		_startPoint += _propOpe[2];
		if (rand <= _startPoint) {
			return ExpressionUtils.MUL;
		}
		
		_startPoint += _propOpe[3];
		if (rand <= _startPoint) {
			return ExpressionUtils.DIV;
		}

		// Reached only when float rounding leaves the summed weights below rand.
		return ExpressionUtils.PLUS;
	}
	
	public static float getMaxRandom() {	
		float _maxRand = 99;
			
		// Init _maxRand depending on option
		switch (GameParams.OPTION_MODE) {
		case GameParams.VERY_EASY:
			_maxRand = 15;
			break;
		case GameParams.EASY:
			_maxRand = 55;
			break;
		case GameParams.MEDIUM:
			_maxRand = 99;
			break;
		case GameParams.HARD:
			_maxRand = 135;
			break;
		}
		
		return _maxRand;
	}
	
	public static float getStartValue() {
		float _maxRand = getMaxRandom();
		
		return Mathf.Round(MathUtils.getFloatRandomNumber(5, _maxRand));
	}
	
	/// <summary>
	/// An operation code outside the four cases returns both elements as 0.
	/// </summary>
	public static float[] nextExpress(float preResult, int operation) {
		float _maxRand = getMaxRandom();
		float[] _newExpress = new float[2];
		
		switch (operation) {
			case ExpressionUtils.PLUS:
				// The outcome is drawn first and the operand is taken as the gap, e.g. preResult
				// 12 and a draw of 30 give 18 and 30.
				_newExpress[1] = Mathf.Round(MathUtils.getFloatRandomNumber(preResult, _maxRand));
				_newExpress[0] = Mathf.Round(_newExpress[1] - preResult);
				break;
			case ExpressionUtils.SUB:
				if (preResult == 0) {
					_newExpress[0] = _newExpress[1] = 0;
				} else {
					_newExpress[0] = Mathf.Round(MathUtils.getFloatRandomNumber(0, preResult));
					_newExpress[1] = Mathf.Round(preResult - _newExpress[0]);
				}
				break;
			case ExpressionUtils.MUL:
				if (preResult == 0) {
					_newExpress[0] = Mathf.Round(MathUtils.getFloatRandomNumber(0, _maxRand));
					_newExpress[1] = 0;
					
				} else {
					float _num2 = MathUtils.getFloatRandomNumber(preResult, _maxRand);
					_newExpress[0] = Mathf.Floor(_num2 / preResult);
					_newExpress[1]= Mathf.Round(preResult * _newExpress[0]);
				}
				break;
			case ExpressionUtils.DIV:
				if (preResult == 0) {
					_newExpress[0] = Mathf.Round(MathUtils.getFloatRandomNumber(1, _maxRand));
					_newExpress[1] = 0;
				} else {
					// With exactly three divisors, e.g. 9 gives [1, 3, 9], the middle one is used.
					// With more, Random.Range's exclusive upper bound keeps the index in 1 to
					// Count - 2, so 12 yields 2, 3, 4 or 6. With two or fewer, 1 or preResult
					// itself may come out.
					ArrayList _output = new ArrayList();
							
					// Caculate the output array
					for (int i=1; i<=(int)Mathf.Floor(preResult/2); ++i) {
						if (preResult%i == 0)
							_output.Add((float)i);
					}
									
					// Add preResult
					_output.Add(preResult);
									
					// Random a number in output
					if (_output.Count == 3) {
						_newExpress[0] = (float)_output[1];
					} else if (_output.Count > 3) {
						_newExpress[0] = (float)_output[Random.Range(1, _output.Count-1)]; // Ignore item 1
					} else {
						_newExpress[0] = (float)_output[Random.Range(0, _output.Count)];
					}
					
					_newExpress[1] = Mathf.Round(preResult / _newExpress[0]);
				}
				break;
		}
		
		return _newExpress;
	}
}
