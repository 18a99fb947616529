// Stand-in for the in-app billing plug-in's sample listener component: StoreFacade only adds it; the store's events are printed by the manager and the facade.
using UnityEngine;

public class IABAndroidEventListener : MonoBehaviour
{
}
