/*
 * Adds nothing to DefaultUIProperties; a concrete component that only carries its cached
 * accessors.
 */
using UnityEngine;
namespace GenericUI
{
    public class ElementProperties : DefaultUIProperties
    {
    }
}
