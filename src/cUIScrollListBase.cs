/*
 * Holds a back-reference to the UIListItem that currently wraps this list object.
 */
using UnityEngine;

public class cUIScrollListBase : MonoBehaviour
{
    public UIListItem ListItem;
}
