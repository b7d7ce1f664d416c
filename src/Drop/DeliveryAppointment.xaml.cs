/*
 * Builds the delivery appointment list shown in this window. The constructor first loads local
 * customers, then fetches open pickup appointments from the cloud, saves them locally and updates
 * their sync state in the cloud only when that save succeeds. When the window loads,
 * showDataToGrid joins each fetched appointment to its customer by CustomerID and adds it to the
 * PickupAppointments collection. Errors in the cloud, save and display steps are shown in a
 * message box and do not stop the window from opening.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    public partial class DeliveryAppointment : Window
    {
        /// <summary>
        /// Fetched open appointments, shared by the save, sync and display steps; the same objects
        /// are later filled with display text and added to pickupAppointments.
        /// </summary>
        private List<PickupAppointment> listPickupAppointment;
        public ObservableCollection<PickupAppointment> PickupAppointments
        {
            get { return pickupAppointments; }
            set { pickupAppointments = value; }
        }
        private ObservableCollection<PickupAppointment> pickupAppointments = new ObservableCollection<PickupAppointment>();
        private List<CustomerSimply> customers = new List<CustomerSimply>();

        public DeliveryAppointment()
        {
            InitializeComponent();

            getWhileCustomersFromLocal();
            getOpenAppointmentFromCloud();
            // updateAppointmentSyncCloud is called only after the same list was saved locally; a
            // save that returns false or throws skips the sync update.
            if (saveOpenAppointmentToLocal())
            {
                updateAppointmentSyncCloud();
            }
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            showDataToGrid();
        }

        private void getOpenAppointmentFromCloud()
        {
            try
            {
                PickupAppointment pa = new PickupAppointment();
                listPickupAppointment = pa.getOpenAppointmentFromCloud();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private bool saveOpenAppointmentToLocal()
        {
            bool ret = false;
            try
            {
                PickupAppointment pa = new PickupAppointment();
                ret = pa.saveOpenAppointmentToLocal(listPickupAppointment);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                ret = false;
            }

            return ret;
        }

        private void updateAppointmentSyncCloud()
        {
            try
            {
                PickupAppointment pa = new PickupAppointment();
                pa.updateAppointmentSyncCloud(listPickupAppointment, 1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Exceptions are swallowed silently: if getCustomers throws, customers remains the list
        /// cleared below, so no appointment finds a match and customer details stay blank.
        /// </summary>
        private void getWhileCustomersFromLocal()
        {
            try
            {
                this.customers.Clear();

                CustomerSimply cs = new CustomerSimply();
                customers = cs.getCustomers();
            }
            catch (Exception)
            {
            }
        }

        private void showDataToGrid()
        {
            try
            {
                foreach (PickupAppointment pa in listPickupAppointment)
                {
                    // Two-digit month, day and year separated by slashes, for display.
                    pa.AppointmentDateStr = pa.AppointmentDate.ToString("MM/dd/yy");

                    // If no local customer matches, cs is null, and the customer details are
                    // left empty.
                    CustomerSimply cs = customers.Find(x => x.CustomerID == pa.CustomerID);
                    if (cs != null)
                    {
                        // For parts 555, 123 and 4567 this gives 555-123-4567; the name reads
                        // LastName, FirstName, and the address joins Address and Address2 with two
                        // spaces and City with one.
                        pa.PhoneNo = cs.PhoneArea + "-" + cs.PhoneMid + "-" + cs.PhoneLast;
                        pa.CustomerName = cs.LastName + ", " + cs.FirstName;
                        pa.Address = cs.Address + "  " + cs.Address2 + " " + cs.City;
                    }

                    // Appointments are added whether or not a customer matched;
                    // ObservableCollection raises a change notification for each Add.
                    pickupAppointments.Add(pa);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnChangeStatus_Click(object sender, RoutedEventArgs e)
        {
            DeliveryChangeStatus delChgStat = new DeliveryChangeStatus();
            delChgStat.ShowDialog();
        }
    }    
}
