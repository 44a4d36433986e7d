/*
 * A level panel that takes all its behaviour from ScrollItemUIController.
 */
using UnityEngine;

namespace EscapeEngine.UILogic {
  public class LevelUIController : ScrollItemUIController {
  }
}
