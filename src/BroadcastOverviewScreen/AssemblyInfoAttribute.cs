/*
 * Declares an attribute whose constructor takes one string and discards it.
 */
namespace BroadcastOverviewScreen
{
    using System;


    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {   }
    }
}
