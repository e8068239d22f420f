/*
 * Contract for a macro that computes a string value from an id and arguments.
 */
using System;

namespace Talneren.Sender.Macros
{
    public interface IMacros
    {
        BPMSoft.Core.UserConnection UserConnection { get; }
        string GetMacrosValue(Guid id, object arguments);
    }
    
}
