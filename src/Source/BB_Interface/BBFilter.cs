using UnityEngine;

public class BBFilter 
{
	static private BBLogicEvaluator evaluator = null;

	static public int evaluateString(string raw)
	{
		// Created once and shared by all calls.
		if(evaluator == null)
		{
			evaluator = new BBLogicEvaluator(); // instancing this class populates the operator dictionary
		}

		return evaluator.evaluateString(raw, delegate(string theToken) 
		{
			if(BBGameController.instance == null)
			{
				return 0; // game not started
			}

			if(BBGameController.instance.character == null)
			{
				return 0;
			}

			// Lookup order: inventory, then config, then trading cards, then PlayerPrefs; each
			// later source is tried only while the quantity is still 0.
			int quantity = BBGameController.instance.character.inventoryItemQuantity(theToken);
			if(quantity == 0)
			{
				// Config and card lookups use the lowercased token, but PlayerPrefs below uses it
				// as given.
				if(BBConfigManager.instance.intForKey(theToken.ToLower()) > 0)
				{
					quantity = BBConfigManager.instance.intForKey(theToken.ToLower());
				}
				// When config and cards both give a positive count, the card count wins.
				if(BBTradingCardController.instance.quantityOfCard(theToken.ToLower()) > 0)
				{
					quantity = BBTradingCardController.instance.quantityOfCard(theToken.ToLower());
				}

			}
			if(quantity == 0 && PlayerPrefs.GetInt(theToken) > 0) // pulls from 3.7 storage link IDs
			{
				quantity = PlayerPrefs.GetInt(theToken);
			}

			return quantity; // pull the integer off the player character
		});
	}

	// returns true if filter should prevent rendering
	static public bool checkFilter(BBHashTable record)
	{
		string rawString = record["value"] as string;
		// "none" matches in any case and means never filter.
		if(rawString.ToLower() == "none")
		{
			return false;
		}

		int result = evaluateString(rawString);
		// Any result above 0 counts as true; 0 and negatives, for example -1, filter the record.
		if(result > 0) // positive number means true, do not filter
		{
			return false;
		}

		// otherwise, zero or negative number means evaluates to false, so filter it
		return true;
	}

	// evaluate for truth table, returns false in case of 0 or less than zero
	static public bool evaluate(string raw)
	{
		int result = evaluateString(raw);
		// Same threshold as checkFilter but inverted: 1 gives true here, while checkFilter returns
		// false for 1.
		if(result > 0) // returning valud difference than checkFilter(); yes, this value matters!!
		{
			return true;
		}

		// otherwise, zero or negative number means evaluates to false
		return false;
	}
}
