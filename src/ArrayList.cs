/*
 * Declares an empty generic class with no fields, methods or state.
 */
using UnityEngine;
using System.Collections;

public class ArrayList<T>
{
}
