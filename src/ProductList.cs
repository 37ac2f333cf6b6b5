/*
 * Gathers four in-app purchase product identifiers as string constants so other code can refer to
 * them by name.
 */
using UnityEngine;


public class ProductList
{
    public const string CONTINUE_TICKET = "com.obveza.ios.dragonjewels.continueticket";

    public const string LIFE_POINT_5X = "com.obveza.ios.dragonjewels.lifepoint5x";
    public const string RAINBOW_3X = "com.obveza.ios.dragonjewels.rainbow3x";
    public const string SWORD_3X = "com.obveza.ios.dragonjewels.sword3x";

}
