/*
 * Mediation settings dictionary, created holding the given vendor under key adVendor.
 */
using System.Collections.Generic;

public class MoPubMediationSetting : Dictionary<string, object>
{
  public MoPubMediationSetting(string adVendor)
  {
    Add("adVendor", adVendor);
  }
}
