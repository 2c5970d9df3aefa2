/*
 * Splits a dice expression before each + or - and adds up the rolled terms; a malformed expression
 * is logged and gives 0.
 */
using UnityEngine;

// Dice notation: terms like "2d6", "d6" or "3" joined by + and -, e.g. "2d6+1", "1d4-1".
public static class BBRandomRoller
{
	public static int rollWithDice(string dice)
	{
		string expr = dice.Replace(" ", "").ToLower();
		int total = 0;
		int start = 0;
		try
		{
			for(int i = 1; i <= expr.Length; i++)
			{
				// Each term keeps its leading sign, so "2d6-1" splits into "2d6" and "-1".
				// Starting at 1 keeps a leading sign on the first term.
				if(i == expr.Length || expr[i] == '+' || expr[i] == '-')
				{
					total += rollTerm(expr.Substring(start, i - start));
					start = i;
				}
			}
		}
		catch(System.Exception)
		{
			Debug.Log("bad dice: " + dice);
			return 0;
		}
		return total;
	}

	private static int rollTerm(string term)
	{
		int sign = term.StartsWith("-") ? -1 : 1;
		term = term.TrimStart('+', '-');
		int d = term.IndexOf('d');
		if(d < 0)
		{
			return sign * int.Parse(term);
		}
		int count = d == 0 ? 1 : int.Parse(term.Substring(0, d));
		int sides = int.Parse(term.Substring(d + 1));
		int sum = 0;
		for(int i = 0; i < count; i++)
		{
			// Random.Range's integer maximum is exclusive, so sides + 1 yields 1 to sides.
			sum += Random.Range(1, sides + 1);
		}
		return sign * sum;
	}
}
