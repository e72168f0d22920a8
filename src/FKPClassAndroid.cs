/*
 * An empty class with no members, so nothing in it runs.
 */
using UnityEngine;



public class FKPClassAndroid
{

}
