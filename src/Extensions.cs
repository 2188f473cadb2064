/*
 * Extension methods: Transform positions set one axis at a time, and XML attributes read as text
 * or numbers.
 */
using System.Globalization;
using System.Xml;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// Sets the given axes of the local position and keeps the others.
    /// </summary>
    public static void SetLocalPosition(this Transform transform, float? x = null, float? y = null, float? z = null)
    {
        var position = transform.localPosition;
        transform.localPosition = new Vector3(x ?? position.x, y ?? position.y, z ?? position.z);
    }

    /// <summary>
    /// Sets the given axes of the world position and keeps the others.
    /// </summary>
    public static void SetPosition(this Transform transform, float? x = null, float? y = null, float? z = null)
    {
        var position = transform.position;
        transform.position = new Vector3(x ?? position.x, y ?? position.y, z ?? position.z);
    }

    public static string GetAttributeString(this XmlNode node, string name)
    {
        return node.Attributes[name].Value;
    }

    public static int GetAttributeInt(this XmlNode node, string name)
    {
        return int.Parse(node.GetAttributeString(name), CultureInfo.InvariantCulture);
    }
}
