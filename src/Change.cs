/*
 * Holds one block edit (position, chunk coordinates, block type and rotation). ParseData flattens
 * it into seven comma-separated values in the order x, y, z, chunk x, chunk y, block, rot.
 */
using UnityEngine;

public class Change {
	public Vector3 pos;
    public Vector2 chunk;
	public byte block;
    public byte rot;

	public Change(Vector3 pos, Vector2 chunk, byte block, byte rot){
		this.pos = pos;
		this.block = block;
        this.chunk = chunk;
        this.rot = rot;
	}

	public string ParseData(){
		return pos.x.ToString()+","+pos.y.ToString()+","+pos.z.ToString()+","+chunk.x.ToString()+","+chunk.y.ToString()+","+block.ToString()+","+rot.ToString();
	}
}
