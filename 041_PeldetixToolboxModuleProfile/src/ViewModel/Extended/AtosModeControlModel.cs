/*
 * Keeps two mode flags, turn ratio and winding resistance, in step with other view models over a
 * shared MVVM Light messenger. Setting either flag true updates ModeInfoText and broadcasts a
 * notification string. The handler registered in the constructor maps the same strings back onto
 * these properties, plus other strings that enable or disable the two switches. A setter will not
 * clear its flag while the other flag is also false, so the last selected mode can't be cleared.
 * Cleanup must be called to drop the messenger registrations.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using System.Linq.Expressions;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    public class AtosModeControlModel : ViewModelBase, IAtosModeControlModel
    {
        /// <summary>
        /// Text put into ModeInfoText when IsTrMode is set true; the next constant plays the same
        /// part for IsWrMode.
        /// </summary>
        private const string TURN_RATIO = "Turn Ratio";

        private const string WINDING_RESISTANCE = "Winding Resistance";

        private readonly IMessenger atosMessenger;

        private bool isTrMode;

        private bool isTrSwitchEnabled;

        private bool isWrMode;

        private bool isWrSwitchEnabled;

        /// <summary>
        /// Starts true and turns false only once IsTrSwitchEnabled is set true; while it is true,
        /// the notification that re-enables the turn ratio switch is ignored.
        /// </summary>
        private bool trModeDisabled;

        public AtosModeControlModel(IMessenger atosMessenger)
        {
            this.atosMessenger = atosMessenger;

            this.trModeDisabled = true;

            this.InitializeAtosMessenger();
        }

        public override void Cleanup()
        {
            // Removes every registration this instance made in InitializeAtosMessenger, so the
            // messenger no longer calls back into it.
            this.atosMessenger.Unregister(this);

            base.Cleanup();
        }

        public bool IsTrMode
        {
            get { return this.isTrMode; }
            set
            {
                // The guard also ends the round trip: this instance is itself registered for the
                // message sent below, and its handler sets IsTrMode true again, which by then is a
                // no-op.
                if (this.isTrMode != value)
                {
                    this.isTrMode = value;

                    // Clearing the flag while IsWrMode is also false is undone, but the change
                    // notification below still fires, so a bound control snaps back to true.
                    if (value == false && this.IsWrMode == false)
                    {
                        this.isTrMode = true;
                    }

                    RaisePropertyChanged("IsTrMode");

                    // Only a true value updates the label and broadcasts; clearing the flag sends
                    // nothing.
                    if (value)
                    {
                        this.ModeInfoText = TURN_RATIO;
                        RaisePropertyChanged<string>(() => ModeInfoText);

                        this.atosMessenger.Send(new NotificationMessage("{1AAF2ABE-CA2A-4DD2-B4AA-B4400835AED1}"));
                    }
                }
            }
        }

        public bool IsTrSwitchEnabled
        {
            get { return this.isTrSwitchEnabled; }
            set
            {
                this.isTrSwitchEnabled = value;

                RaisePropertyChanged("IsTrSwitchEnabled");

                // Once the switch has been enabled here, trModeDisabled stays false for the life
                // of the object; setting false later does not restore it.
                if (value) { this.trModeDisabled = false; }
            }
        }

        public bool IsWrMode
        {
            get { return this.isWrMode; }
            set
            {
                if (this.isWrMode != value)
                {
                    this.isWrMode = value;

                    // Mirrors IsTrMode: clearing this flag while turn ratio is also off is undone.
                    if (value == false && this.IsTrMode == false)
                    {
                        this.isWrMode = true;
                    }

                    RaisePropertyChanged("IsWrMode");

                    if (value)
                    {
                        this.ModeInfoText = WINDING_RESISTANCE;
                        RaisePropertyChanged<string>(() => ModeInfoText);

                        this.atosMessenger.Send(new NotificationMessage("{AD3393FE-BA17-40C2-8B1A-35BF5B84929C}"));
                    }
                }
            }
        }

        public bool IsWrSwitchEnabled
        {
            get { return this.isWrSwitchEnabled; }
            set
            {
                this.isWrSwitchEnabled = value;

                RaisePropertyChanged("IsWrSwitchEnabled");
            }
        }

        /// <summary>
        /// Stays null until one of the mode setters first sets it.
        /// </summary>
        public string ModeInfoText { get; private set; }

        private void InitializeAtosMessenger()
        {
            // Each known notification string sets a mode or a switch, and unknown strings are
            // ignored. A mode set here goes through its setter, so when the value changes it
            // re-broadcasts its own notification to all recipients.
            this.atosMessenger.Register<NotificationMessage>(this, m =>
            {
                switch (m.Notification)
                {
                    case "{1AAF2ABE-CA2A-4DD2-B4AA-B4400835AED1}":
                        this.IsTrMode = true;
                        break;

                    case "{AD3393FE-BA17-40C2-8B1A-35BF5B84929C}":
                        this.IsWrMode = true;
                        break;

                    // Either of these strings forces winding resistance mode and disables the turn
                    // ratio switch.
                    case "{F559A095-57DB-4A3B-825A-1C9F5BB68F55}":
                    case "{9EAE2494-8E47-49FF-B702-DE7987A519FA}":
                        this.IsWrMode = true;
                        this.IsTrSwitchEnabled = false;
                        break;

                    case "{93708DE6-3488-4EB4-B4CF-5B214A9E3D9D}":
                        // Re-enabling the turn ratio switch is honoured only after it has been
                        // enabled once through the property.
                        if (this.trModeDisabled == false)
                        {
                            this.IsTrSwitchEnabled = true;
                        }
                        break;

                    // Either of these strings forces turn ratio mode and disables the winding
                    // resistance switch.
                    case "{B07938CB-7C11-4CE6-8380-583E34C27A6E}":
                    case "{E6E40381-5606-47A9-9978-6C0416522616}":
                        this.IsTrMode = true;
                        this.IsWrSwitchEnabled = false;
                        break;

                    // Re-enables the winding resistance switch with no once-enabled condition,
                    // unlike the turn ratio case above.
                    case "{F59BAEFD-A493-4D45-BC94-9AAEFE3A3669}":
                        this.IsWrSwitchEnabled = true;
                        break;
                }
            });

            // Answers a request by passing the current turn ratio flag to the sender's callback,
            // so other code can query the mode without holding a reference.
            this.atosMessenger.Register<NotificationMessageAction<bool>>(this, (m =>
            {
                m.Execute(this.isTrMode);
            }));
        }
    }
}
