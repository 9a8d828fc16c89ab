/*
 * An empty PropertyAttribute that SELevel uses to tag its flag-enum fields.
 */
using UnityEngine;

public class EnumFlags : PropertyAttribute
{
}
