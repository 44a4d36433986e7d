/*
 * A walkthrough panel that uses ScrollItemUIController's behaviour unchanged.
 */
using UnityEngine;

namespace EscapeEngine.UILogic {
  public class WalkthroughsUIController : ScrollItemUIController {
  }
}
