/*
 * Compares licenses by their data rather than by reference, so two License objects with equal
 * values can be treated as one in hashed collections.
 */
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Licensing
{
  public class LicenseDataEqualityComparer:IEqualityComparer<License>
    {
      /// <summary>
      /// Equality uses seven fields: Lef, Serial, Check, Key, KeyDetails, Name and Organization.
      /// Two nulls in a field count as a match.
      /// </summary>
      public bool Equals(License x, License y)
      {
          if (ReferenceEquals(x, y))
          {
              return true;
          }
          if (ReferenceEquals(x, null))
          {
              return  false;
          }
          if (ReferenceEquals(y, null))
          {
              return  false;
          }
         
          // When x's field is null, the null-conditional yields null, so the test falls back to
          // whether y's field is also null. For example, null against "abc" gives false, and null
          // against null gives true.
          if (!(x.Lef?.Equals(y.Lef) ?? y.Lef == null))
          {
              return  false;
          }
          if (!(x.Serial?.Equals(y.Serial) ?? y.Serial == null))
          {
              return  false;
          }
          if (!(x.Check?.Equals(y.Check) ?? y.Check == null))
          {
              return  false;
          }
          if (!(x.Key?.Equals(y.Key) ?? y.Key == null))
          {
              return  false;
          }
          if (!(x.KeyDetails?.Equals(y.KeyDetails) ?? y.KeyDetails == null))
          {
              return  false;
          }
          if (!(x.Name?.Equals(y.Name) ?? y.Name == null))
          {
              return  false;
          }
          if (!(x.Organization?.Equals(y.Organization) ?? y.Organization == null))
          {
              return  false;
          }
          return true;
      }

      /// <summary>
      /// The hash combines the same seven fields as Equals, so licenses that compare equal also
      /// hash equally. A null field contributes 0.
      /// </summary>
      public int GetHashCode(License obj)
      {
          // The unchecked block lets the multiplications by 397 wrap on overflow instead of
          // throwing.
          unchecked
          {
              var hashCode = (obj.Lef != null 
                  ? obj.Lef.GetHashCode() 
                  : 0) * 397;
              hashCode ^= (obj.Serial != null 
                  ? obj.Serial.GetHashCode() 
                  : 0) * 397;
              hashCode ^= (obj.Check != null 
                  ? obj.Check.GetHashCode() 
                  : 0) * 397;
              hashCode ^= (obj.Key != null 
                  ? obj.Key.GetHashCode() 
                  : 0) * 397;
              hashCode ^= (obj.KeyDetails != null 
                  ? obj.KeyDetails.GetHashCode() 
                  : 0) * 397;
              hashCode ^= (obj.Name != null 
                  ? obj.Name.GetHashCode() 
                  : 0) * 397;
              hashCode ^= (obj.Organization != null 
                  ? obj.Organization.GetHashCode() 
                  : 0) * 397;
              return hashCode;
          }
      }
    }
}
