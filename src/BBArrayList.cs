using System.Collections;

// The list type the JSON parser makes for arrays.
public class BBArrayList : ArrayList {
}
