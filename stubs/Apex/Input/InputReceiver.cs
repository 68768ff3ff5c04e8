// Replacement for the path-finding plug-in: the input controller and the attributes the input receiver wears.
using System;

namespace Apex.Input
{
    public class InputController
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class InputReceiverAttribute : Attribute
    {
    }
}

namespace Apex
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ApexComponentAttribute : Attribute
    {
        public ApexComponentAttribute(string category)
        {
        }
    }
}
