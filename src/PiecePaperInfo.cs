/*
 * Component on a spawned paper piece that holds the index LevelManager assigns through SetIndex.
 */
using UnityEngine;

public class PiecePaperInfo : MonoBehaviour {

    private byte pieceIndex;

    public float DistanceOffInfo = 1.8f;

    [HideInInspector]
    public byte PieceIndex{ 
        get{ return pieceIndex; } 
    }

    public void SetIndex(byte Index){
        pieceIndex = Index;
    }
}
