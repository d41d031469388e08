using System;
using System.Collections.Generic;

namespace PRIRORA.PriroraCommon.AppInit
{
    /// <summary>
    /// The work of one init entry.
    /// </summary>
    public delegate void InitElementImpl(InitParameters initParameters);

    /// <summary>
    /// A named init entry.
    /// </summary>
    public class InitElement
    {
        public InitElement(string name, InitElementImpl impl)
        {
            Name = name;
            Impl = impl;
        }

        public string Name { get; }

        public InitElementImpl Impl { get; }
    }

    /// <summary>
    /// The entries of one init section, run in order.
    /// </summary>
    public class InitSection : LinkedList<InitElement>
    {
        /// <summary>
        /// Puts the element right after the entry of the given name.
        /// </summary>
        /// <exception cref="InvalidOperationException">The section has no entry of that name.</exception>
        public void AddAfter(string name, InitElement element)
        {
            for (LinkedListNode<InitElement> node = First; node != null; node = node.Next)
            {
                if (node.Value.Name == name)
                {
                    AddAfter(node, element);
                    return;
                }
            }
            throw new InvalidOperationException("No init entry named '" + name + "' in this section.");
        }

        public void Run(InitParameters initParameters)
        {
            foreach (InitElement element in this)
            {
                element.Impl(initParameters);
            }
        }
    }
}
