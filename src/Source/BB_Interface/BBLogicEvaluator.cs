using UnityEngine;
using System;
using System.Collections.Generic;

// Integer expressions over item IDs; a result > 0 means true.
// Operators, loosest first: or || |, and && &, not (word), = == !=, < > <= >=, + -, * /, then unary ! - + and ( ).
// Anything else made of letters, digits, '_' or '.' is a number or an item ID valued by the callback.
public class BBLogicEvaluator
{
	private Dictionary<string,int> precedence = new Dictionary<string,int>();
	private Dictionary<string,Func<int,int,int>> operators = new Dictionary<string,Func<int,int,int>>();
	private List<string> tokens;
	private int position;
	private Func<string,int> tokenValue;

	public BBLogicEvaluator()
	{
		addOperator(1, (a, b) => (a > 0 || b > 0) ? 1 : 0, "or", "||", "|");
		addOperator(2, (a, b) => (a > 0 && b > 0) ? 1 : 0, "and", "&&", "&");
		addOperator(4, (a, b) => a == b ? 1 : 0, "=", "==");
		addOperator(4, (a, b) => a != b ? 1 : 0, "!=");
		addOperator(5, (a, b) => a < b ? 1 : 0, "<");
		addOperator(5, (a, b) => a > b ? 1 : 0, ">");
		addOperator(5, (a, b) => a <= b ? 1 : 0, "<=");
		addOperator(5, (a, b) => a >= b ? 1 : 0, ">=");
		addOperator(6, (a, b) => a + b, "+");
		addOperator(6, (a, b) => a - b, "-");
		addOperator(7, (a, b) => a * b, "*");
		addOperator(7, (a, b) => a / b, "/");
	}

	private void addOperator(int level, Func<int,int,int> operation, params string[] names)
	{
		foreach(string name in names)
		{
			precedence[name] = level;
			operators[name] = operation;
		}
	}

	public int evaluateString(string expr, Func<string,int> tokenValue)
	{
		try
		{
			this.tokenValue = tokenValue;
			tokens = tokenize(expr);
			position = 0;
			int result = parseExpression(1);
			if(position < tokens.Count)
			{
				throw new FormatException("unexpected " + tokens[position]);
			}
			return result;
		}
		catch(Exception e)
		{
			Debug.Log("BAD EXPRESSION! " + expr + " (" + e.Message + ")");
			return 0;
		}
	}

	private static bool isNameChar(char c)
	{
		return char.IsLetterOrDigit(c) || c == '_' || c == '.';
	}

	private List<string> tokenize(string expr)
	{
		List<string> list = new List<string>();
		int i = 0;
		while(i < expr.Length)
		{
			int start = i;
			if(char.IsWhiteSpace(expr[i]))
			{
				i++;
				continue;
			}
			if(isNameChar(expr[i]))
			{
				while(i < expr.Length && isNameChar(expr[i])) i++;
			}
			else if(i + 1 < expr.Length && precedence.ContainsKey(expr.Substring(i, 2)))
			{
				i += 2;
			}
			else
			{
				i++;
			}
			list.Add(expr.Substring(start, i - start));
		}
		return list;
	}

	private int parseExpression(int minLevel)
	{
		int left = parseUnary();
		while(position < tokens.Count)
		{
			string op = tokens[position].ToLower();
			int level;
			if(!precedence.TryGetValue(op, out level) || level < minLevel)
			{
				break;
			}
			position++;
			left = operators[op](left, parseExpression(level + 1));
		}
		return left;
	}

	private int parseUnary()
	{
		if(position >= tokens.Count)
		{
			throw new FormatException("unexpected end");
		}
		string token = tokens[position++];
		switch(token.ToLower())
		{
			case "not": return parseExpression(3) > 0 ? 0 : 1;
			case "!": return parseUnary() > 0 ? 0 : 1;
			case "-": return -parseUnary();
			case "+": return parseUnary();
			case "(":
				int value = parseExpression(1);
				if(position >= tokens.Count || tokens[position++] != ")")
				{
					throw new FormatException("missing )");
				}
				return value;
		}
		if(!isNameChar(token[0]) || precedence.ContainsKey(token.ToLower()))
		{
			throw new FormatException("unexpected " + token);
		}
		int number;
		if(int.TryParse(token, out number))
		{
			return number;
		}
		return tokenValue(token);
	}
}
