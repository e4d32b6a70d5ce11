/*
 * Wraps a single Type in a settable property, Tp.
 */
using System;

namespace TurboNet
{
   public class InnerType
   {
      public Type Tp
      {
         get;
         set;
      }

      public InnerType(Type aType)
      {
         Tp = aType;
      }
   }
}
