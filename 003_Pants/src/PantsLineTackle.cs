/*
 * A LineTackle subclass with no members of its own.
 */
using UnityEngine;

public class PantsLineTackle : LineTackle 
{

}
