/*
 * Adds a button value to a data-model node and attaches a handler to its action event, either one
 * the caller supplies or an internal one that fires a custom action on the data-model root. Each
 * static Insert builds an instance whose constructor adds the button itself, so the created object
 * is discarded. The second kind of instance stays reachable only through the delegate its button
 * holds. A null node adds nothing and returns null.
 */
namespace torneTec.HostCoreServer.HWSystem.Plugin
{
  using System;
  using System.Diagnostics.CodeAnalysis;

  using torneTec.HostCoreServer;
  using torneTec.HostCoreServer.DataModelActions;
  using torneTec.HostCoreServer.HWSystem;

  [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "The code fragment belongs to a collection of patterns which help to create various modul plugins.")]
  internal class ActionButton
  {
    /// <summary>
    /// Set only by the second constructor and reused unchanged for every press; it stays null for
    /// instances from the first constructor, which never read it.
    /// </summary>
    HWSystemEnableDataModelEvents eventArguments;

    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "The ActionButton enters itself into the datamodel node.")]
    public static IConsistentNode Insert(IConsistentNode node, string buttonName, EventHandler<ActionEventArgs> OnButtonAction)
    {
      if (node != null) {
        new ActionButton(node, buttonName, OnButtonAction);
        return node;
      } else {
        return null;
      }
    }

    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "The ActionButton enters itself into the datamodel node.")]
    public static IConsistentNode Insert(IConsistentNode node, string buttonName, string HWSystemDataModelEventType, ProcessorState requiredProcessorState)
    {
      if (node != null) {
        new ActionButton(node, buttonName, HWSystemDataModelEventType, requiredProcessorState);
        return node;
      } else {
        return null;
      }
    }

    private ActionButton(IConsistentNode node, string buttonName, EventHandler<ActionEventArgs> OnButtonAction)
    {
      IConsistentValue button = new ConsistentValue(buttonName, "", true, false, false, null);
      button.ActionEvent += new EventHandler<ActionEventArgs>(OnButtonAction);
      // When Contains reports the button already present, the new value and its subscribed handler
      // are simply dropped, so the handler never runs.
      if (!node.Contains(button)) {
        node.Add(button);
      }
    }

    private ActionButton(IConsistentNode node, string buttonName, string HWSystemDataModelEventType, ProcessorState requiredProcessorState)
    {
      this.eventArguments = new HWSystemEnableDataModelEvents(HWSystemDataModelEventType, requiredProcessorState);
      IConsistentValue button = new ConsistentValue(buttonName, "", true, false, false, null);
      button.ActionEvent += new EventHandler<ActionEventArgs>(this.HandleButtonAction);
      if (!node.Contains(button)) {
        node.Add(button);
      }
    }


    [Action(ActionTarget.Asynchronous)]
    private void HandleButtonAction(object sender, ActionEventArgs e)
    {
      IWorkingValue button = sender as IWorkingValue;
      // Fires only when the value is true, then writes false so the button returns to its
      // unpressed state and a later press fires again; a sender that is not an IWorkingValue is
      // ignored.
      if ((button != null) && (bool)button.Value) {
        button.Root.FireCustomAction(this.eventArguments);
        button.Value = false;
      }
    }
  }
}
