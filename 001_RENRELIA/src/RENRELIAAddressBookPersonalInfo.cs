/// <summary>
/// Holds one contact's name and phone number, set only by the constructor and read through its
/// getters.
/// </summary>
public class RENRELIAAddressBookPersonalInfo
{
  private string name;
  private string phoneNo;

  public RENRELIAAddressBookPersonalInfo (string name, string phoneNo)
  {
      this.name = name;
      this.phoneNo = phoneNo;
  }

  public string GetName ()
  {
      return name;
  }

  public string GetPhoneNo ()
  {
      return phoneNo;
  }
}
