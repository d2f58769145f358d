/*
 * Subclasses LineTackle and adds or overrides nothing, so it behaves as LineTackle.
 */
using UnityEngine;

public class SocksLineTackle : LineTackle
{


}
