/*
 * Checks the MVVM helpers through two small view models. PrinterViewModel raises PropertyChanged
 * from its Name setter. StrictViewModel turns on ThrowOnInvalidPropertyName so that
 * VerifyPropertyName rejects an unknown name. A RelayCommand test checks that Execute and
 * CanExecute forward to the delegates given to its constructor.
 */
namespace Com.DorvoVan.Infrastructure.Tests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Com.DorvoVan.Infrastructure.Application;
    using Xunit;

    /// <summary>
    /// The MVVM helpers.
    /// </summary>
    public class ApplicationTests
    {
        [Fact]
        public void ViewModelBaseNotifiesItsSubscribers()
        {
            PrinterViewModel model = new PrinterViewModel();
            List<string> changed = new List<string>();
            // The handler records each notified property name, so the list shows exactly which
            // notifications reached a subscriber.
            PropertyChangedEventHandler handler = (sender, e) => changed.Add(e.PropertyName);

            model.PropertyChanged += handler;
            model.Name = "Office";
            // After unsubscribing, the next setter call still raises the event, yet the list must
            // stay at one entry, which proves the removed handler is no longer called.
            model.PropertyChanged -= handler;
            model.Name = "Lab";

            Assert.Equal(new[] { "Name" }, changed);
        }

        [Fact]
        public void VerifyPropertyNameThrowsOnlyForAnUnknownNameWhenAsked()
        {
            // With the default ThrowOnInvalidPropertyName an unknown name passes silently; only
            // the strict subclass throws.
            new PrinterViewModel().VerifyPropertyName("Unknown");
            new StrictViewModel().VerifyPropertyName("Name");

            Assert.Throws<InvalidPropertyNameException>(() => new StrictViewModel().VerifyPropertyName("Unknown"));
        }

        [Fact]
        public void RelayCommandRelaysToItsDelegates()
        {
            object executed = null;
            RelayCommand command = new RelayCommand(p => executed = p, p => p != null);

            command.Execute("Office");

            Assert.Equal("Office", executed);
            Assert.True(command.CanExecute("Office"));
            Assert.False(command.CanExecute(null));
            // Built without a CanExecute delegate, the command always reports it can run, even for
            // a null parameter.
            Assert.True(new RelayCommand(p => { }).CanExecute(null));
            // A null execute delegate is refused at construction.
            Assert.Throws<ArgumentNullException>(() => new RelayCommand(null));
        }

        private class PrinterViewModel : ViewModelBase
        {
            private string name;

            public string Name
            {
                get
                {
                    return this.name;
                }

                set
                {
                    this.name = value;
                    // The name passed must match the property so that subscribers and
                    // VerifyPropertyName see a real member.
                    this.OnPropertyChanged("Name");
                }
            }
        }

        private class StrictViewModel : PrinterViewModel
        {
            protected override bool ThrowOnInvalidPropertyName
            {
                get { return true; }
            }
        }
    }
}
