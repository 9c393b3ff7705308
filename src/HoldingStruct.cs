/*
 * Records which plant the player holds, with its local position and Euler rotation, for the XML
 * save.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("Held Plant")]
public struct HoldingStruct
{
    public int id;
    public Vector3 position;
    public Vector3 rotation;

    /// <summary>
    /// An all-default value, id 0 and zero vectors, is read by the game loader as holding nothing.
    /// </summary>
    public HoldingStruct(int id, Vector3 position, Vector3 rotation)
    {
        this.id = id;
        this.position = position;
        this.rotation = rotation;
    }
}
