/*
 * Declares an empty class with no members in the UI namespace.
 */
using UnityEngine;
using Assets.valdaren.Spartacus.impl;


namespace Assets.valdaren.framework.ui
{
    class UIElements
    {
    }
}
