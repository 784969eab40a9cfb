/*
 * Wraps a read-only list of workflow command handlers; the constructor rejects null but keeps the
 * list as passed, so it may be empty.
 */
using AppComponents.Commands;
using System;
using System.Collections.Generic;
using Xv.Commands;

namespace AppComponents.Models.Measurement
{
    public class WorkflowCommandSet
    {
        public WorkflowCommandSet(IReadOnlyList<IXvCommandHandler> workflowCommands)
        {
            WorkflowCommands = workflowCommands ?? throw new ArgumentNullException(nameof(workflowCommands));
        }

        public IReadOnlyList<IXvCommandHandler> WorkflowCommands
        {
            get;
        }
    }
}
