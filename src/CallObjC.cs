/*
 * Declares an empty class; no members or native calls are defined.
 */
using UnityEngine;
public class CallObjC
{
}
