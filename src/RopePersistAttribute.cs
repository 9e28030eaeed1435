/*
 * Defines an empty attribute type that carries no data.
 */
using UnityEngine;
using System;


public class RopePersistAttribute : System.Attribute
{

}
