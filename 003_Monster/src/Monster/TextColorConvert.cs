/*
 * Declares an empty class that has no members.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Monster{
	public class TextColorConvert {
	}
}
