/*
 * Sets the draw order of a UI panel or a particle effect from the enum value chosen in the
 * inspector, which is used directly as sortingOrder.
 */
using UnityEngine;
using System;

public class UILayerController : MonoBehaviour {
  [SerializeField]
  LayerPosition currentLayer = LayerPosition.baseLayer;

  public enum LayerPosition {
    baseLayer = 0,
    baseLayerHigher = 1,
    baseLayerTheHighest = 2,
    popUpLayer = 3,
    popUpLayerHigher = 4,
    popUpLayerTheHighest = 5,
    inventoryLayer = 6,
    inventoryLayerHigher = 7,
    UILayer = 8
  }

  void Start () {
    UIPanel panelComponent = gameObject.GetComponent<UIPanel>();

    // Without a UIPanel, the object must have a ParticleSystem whose Renderer takes the order.
    if(panelComponent != null && !panelComponent.Equals(null)) {
      panelComponent.sortingOrder = (int) currentLayer;
    } else {
      ParticleSystem particleComponent = gameObject.GetComponent<ParticleSystem>();
      particleComponent.GetComponent<Renderer>().sortingOrder = (int) currentLayer;
    }
  }
}
