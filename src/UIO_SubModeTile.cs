/*
 * Base object that carries only a game type value for its tile.
 */
using UnityEngine;

public class UIO_SubModeTile : MGBaseObject
{
    public GAMETYPE gameType;
}
