/*
 * Declares an abstract MonoBehaviour that implements IActivator and adds no members of its own.
 */
using UnityEngine;

public abstract class AutoActivator : MonoBehaviour, IActivator
{

}
