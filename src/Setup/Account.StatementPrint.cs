/*
 * Builds a Letter-size PDF account statement for one customer, saves it under Statements and sends
 * it to the printer. The top of the first page holds the business and customer address block and a
 * boxed summary of dates and payments. Below a tear-off line comes an invoice table loaded by
 * fillInvoiceHistorys for parCustomerID, followed by balance, past-due and total-due lines. Only
 * the invoice list is loaded by ID; the name, address, payment and balance values come from fields
 * of the control, so they must already describe the same customer. The total due is computed last
 * and written back into the summary area of page one, and any exception is caught and shown in a
 * message box.
 */
using AuthorizeNet;
using MainModule.Common;
using POSLink;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using System;
using System.Globalization;
using System.Linq;
using System.Printing;
using System.Runtime;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MainModule.Setup
{
	public partial class Account : UserControl
	{
		private void createStatementForOnePersonAndPrint(int parCustomerID)
		{
			try
			{
				PdfDocument pdfDocument = new PdfDocument();
				PdfMargins pdfMargins = new PdfMargins();
				PdfUnitConvertor pdfUnitConvertor = new PdfUnitConvertor();
				// Zero converts to zero in any unit, so the top and left margins are zero whatever
				// the units.
				pdfMargins.Top = pdfUnitConvertor.ConvertUnits(0f, PdfGraphicsUnit.Point, PdfGraphicsUnit.Millimeter);
				pdfMargins.Left = pdfUnitConvertor.ConvertUnits(0f, PdfGraphicsUnit.Point, PdfGraphicsUnit.Millimeter);
				PdfPageBase pdfPageBase = pdfDocument.Pages.Add(PdfPageSize.Letter, pdfMargins);
				// headerY is the running vertical position for the left-hand header block. Each
				// increment below sets the gap before the next line.
				float headerY = 5f;
				// The title sits at the top right, at the fixed headerY start of 5.
				pdfPageBase.Canvas.DrawString("Account Billing Invoice", this.font10, PdfBrushes.Black, new System.Drawing.PointF(360f, headerY));
				headerY += 30f;
				pdfPageBase.Canvas.DrawString(BusinessInfo.BusinessName, this.font14B, PdfBrushes.Black, new System.Drawing.PointF(30f, headerY));
				headerY += 14f;
				pdfPageBase.Canvas.DrawString(BusinessInfo.Address, this.font10, PdfBrushes.Black, new System.Drawing.PointF(30f, headerY));
				headerY += 8f;
				pdfPageBase.Canvas.DrawString(BusinessInfo.City + ", " + BusinessInfo.State + " " + BusinessInfo.Zipcode, this.font10, PdfBrushes.Black, new System.Drawing.PointF(30f, headerY));
				// The 100-point jump moves the customer block well below the business address.
				// Traced, headerY runs 5, 35, 49, 57 and then 157 for the customer name.
				headerY += 100f;
				// TrimStart with an empty character array removes leading white space, while the
				// file name below trims both ends.
				pdfPageBase.Canvas.DrawString(this.customerName.TrimStart(new char[0]), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(75f, headerY));
				headerY += 14f;
				pdfPageBase.Canvas.DrawString(this.addressLine1, this.font12, PdfBrushes.Black, new System.Drawing.PointF(75f, headerY));
				headerY += 10f;
				pdfPageBase.Canvas.DrawString(this.addressLine2, this.font12, PdfBrushes.Black, new System.Drawing.PointF(75f, headerY));
				// The summary box labels use fixed y positions, independent of headerY. They must stay
				// aligned with the grid lines below, which sit 4 points above each label.
				pdfPageBase.Canvas.DrawString("Date ", this.font12B, PdfBrushes.Black, new System.Drawing.PointF(305f, 41f));
				pdfPageBase.Canvas.DrawString("Billing Period ", this.font12B, PdfBrushes.Black, new System.Drawing.PointF(305f, 61f));
				pdfPageBase.Canvas.DrawString("Last Payment Amt", this.font12B, PdfBrushes.Black, new System.Drawing.PointF(305f, 81f));
				pdfPageBase.Canvas.DrawString("Last Payment Date ", this.font12B, PdfBrushes.Black, new System.Drawing.PointF(305f, 101f));
				pdfPageBase.Canvas.DrawString("Amount Due ", this.font12B, PdfBrushes.Black, new System.Drawing.PointF(305f, 121f));
				pdfPageBase.Canvas.DrawString("Due Date ", this.font12B, PdfBrushes.Black, new System.Drawing.PointF(305f, 141f));
				// A single 0.75-point pen draws every rule on every page.
				PdfPen pen = new PdfPen(PdfBrushes.Black, 0.75f);
				// The seven horizontal rules, 20 points apart from 37 to 157, frame six rows, one
				// for each label above.
				pdfPageBase.Canvas.DrawLine(pen, 295f, 37f, 585f, 37f);
				pdfPageBase.Canvas.DrawLine(pen, 295f, 57f, 585f, 57f);
				pdfPageBase.Canvas.DrawLine(pen, 295f, 77f, 585f, 77f);
				pdfPageBase.Canvas.DrawLine(pen, 295f, 97f, 585f, 97f);
				pdfPageBase.Canvas.DrawLine(pen, 295f, 117f, 585f, 117f);
				pdfPageBase.Canvas.DrawLine(pen, 295f, 137f, 585f, 137f);
				pdfPageBase.Canvas.DrawLine(pen, 295f, 157f, 585f, 157f);
				// The three vertical rules at x 295, 455 and 585 split the box into a label column
				// and a value column.
				pdfPageBase.Canvas.DrawLine(pen, 295f, 38f, 295f, 157f);
				pdfPageBase.Canvas.DrawLine(pen, 455f, 38f, 455f, 157f);
				pdfPageBase.Canvas.DrawLine(pen, 585f, 38f, 585f, 157f);
				// The due date is always 15 days after the day the statement is built. It is drawn
				// in the Due Date row at y 142.
				DateTime dateTime = DateTime.Today.AddDays(15.0);
				// This date uses the invariant MM/dd/yyyy format, while the billing period on the
				// next line uses ToShortDateString, which follows the current culture, so the two
				// formats can differ.
				pdfPageBase.Canvas.DrawString(DateTime.Today.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), this.font12B, PdfBrushes.Black, new System.Drawing.PointF(485f, 42f));
				// SelectedDate is nullable, so if either picker has no date, Value throws and the
				// catch block shows the error before anything is saved. The smaller font10 at x
				// 460 leaves room for the longer two-date text.
				pdfPageBase.Canvas.DrawString(this.dpFrom.SelectedDate.Value.ToShortDateString() + " - " + this.dpTo.SelectedDate.Value.ToShortDateString(), this.font10, PdfBrushes.Black, new System.Drawing.PointF(460f, 62f));
				// PadLeft(9) adds leading spaces up to 9 characters, so "$12.50" gets three.
				pdfPageBase.Canvas.DrawString(("$" + this.Page_LastPayment).PadLeft(9), this.font12B, PdfBrushes.Black, new System.Drawing.PointF(485f, 82f));
				pdfPageBase.Canvas.DrawString(this.Page_LastPaidDate, this.font12B, PdfBrushes.Black, new System.Drawing.PointF(485f, 102f));
				pdfPageBase.Canvas.DrawString(dateTime.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), this.font12B, PdfBrushes.Black, new System.Drawing.PointF(485f, 142f));
				// After the customer address, headerY is 181, so the return notice lands at 231
				// and the dashed tear-off line at 239. Both sit above the table header at 260.
				headerY += 50f;
				pdfPageBase.Canvas.DrawString("Please return this portion with the payment.", this.font8B, PdfBrushes.Black, new System.Drawing.PointF(180f, headerY));
				headerY += 8f;
				pdfPageBase.Canvas.DrawString("--------------------------------------------------------------------------------------------------", this.font10B, PdfBrushes.Black, new System.Drawing.PointF(10f, headerY));
				// Clearing first means the list holds only what fillInvoiceHistorys adds for this
				// customer, not rows from an earlier statement.
				this.invoiceHistorys.Clear();
				this.fillInvoiceHistorys(parCustomerID);
				// The table header is fixed at y 260 with a rule at 280, and each data row adds
				// 15, so the first row is at 295.
				pdfPageBase.Canvas.DrawString("Invoice No.", this.font14B, PdfBrushes.Black, new System.Drawing.PointF(40f, 260f));
				pdfPageBase.Canvas.DrawString("Transaction Date", this.font14B, PdfBrushes.Black, new System.Drawing.PointF(150f, 260f));
				pdfPageBase.Canvas.DrawString("Pieces", this.font14B, PdfBrushes.Black, new System.Drawing.PointF(310f, 260f));
				pdfPageBase.Canvas.DrawString("Total Amt", this.font14B, PdfBrushes.Black, new System.Drawing.PointF(390f, 260f));
				pdfPageBase.Canvas.DrawString("Balance", this.font14B, PdfBrushes.Black, new System.Drawing.PointF(490f, 260f));
				pdfPageBase.Canvas.DrawLine(pen, 35f, 280f, 570f, 280f);
				float rowY = 280f;
				// path is assigned only after every branch has finished drawing.
				string path;
				// There are three layouts: no invoices, fewer than 31, or 31 and more with
				// continuation pages.
				if (this.invoiceHistorys.Count > 0)
				{
					// Up to 30 rows fit on the first page. The totals follow them, or start a new page
					// when they would pass the page bottom.
					if (this.invoiceHistorys.Count < 31)
					{
						// Thirty rows end at rowY 280 + 30 × 15 = 730.
						for (int i = 0; i < this.invoiceHistorys.Count; i++)
						{
							Account.InvoiceHistory invoiceHistory = this.invoiceHistorys[i];
							rowY += 15f;
							pdfPageBase.Canvas.DrawString(invoiceHistory.invoiceNo, this.font12, PdfBrushes.Black, new System.Drawing.PointF(70f, rowY));
							pdfPageBase.Canvas.DrawString(invoiceHistory.PickupDate, this.font12, PdfBrushes.Black, new System.Drawing.PointF(180f, rowY));
							pdfPageBase.Canvas.DrawString(invoiceHistory.Pieces, this.font12, PdfBrushes.Black, new System.Drawing.PointF(320f, rowY));
							pdfPageBase.Canvas.DrawString(invoiceHistory.Total, this.font12, PdfBrushes.Black, new System.Drawing.PointF(390f, rowY));
							pdfPageBase.Canvas.DrawString(invoiceHistory.Balance, this.font12, PdfBrushes.Black, new System.Drawing.PointF(480f, rowY));
						}
						// The totals block and its last line must end above the 792-point page height.
						if (rowY + 115f > 792f)
						{
							// Reassigning pdfPageBase sends only the totals to the new page, while
							// the rows stay on page one.
							pdfPageBase = pdfDocument.Pages.Add(PdfPageSize.Letter, pdfMargins);
							rowY = 50f;
						}
						rowY += 20f;
						pdfPageBase.Canvas.DrawLine(pen, 35f, rowY, 570f, rowY);
						rowY += 15f;
						pdfPageBase.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(220f, rowY));
						pdfPageBase.Canvas.DrawString(this.decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(475f, rowY));
						rowY += 15f;
						pdfPageBase.Canvas.DrawString("Past Due : ".PadLeft(30), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(220f, rowY));
						pdfPageBase.Canvas.DrawString(this.decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(475f, rowY));
						rowY += 30f;
						pdfPageBase.Canvas.DrawLine(pen, 300f, rowY, 570f, rowY);
						rowY += 20f;
						pdfPageBase.Canvas.DrawString("Total Due : ".PadLeft(30), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(220f, rowY));
						pdfPageBase.Canvas.DrawString((this.decPastDue + this.decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(475f, rowY));
						// The same sum is drawn again in the summary box on page one. Pages[0] is
						// used because pdfPageBase may now point at a later page. For example,
						// 10.00 past due plus 25.50 balance gives "$35.50", padded to 9
						// characters.
						string totalDueText = ("$" + (this.decPastDue + this.decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
						pdfDocument.Pages[0].Canvas.DrawString(totalDueText, this.font12B, PdfBrushes.Black, new System.Drawing.PointF(485f, 171f));
					}
					else
					{
						// invoiceIndex is the index of the next invoice to draw, shared by all pages. pageBound
						// sets the loop bound for the full 45-row continuation pages. remainder is the
						// remainder after the first 31 rows and the full pages.
						int invoiceIndex = 0;
						// For example, with 100 invoices: pageBound = (100 - 31) / 45 = 1 and remainder = 69
						// % 45 = 24. Because 24 is not over 40, pageBound becomes 2.
						int pageBound = (this.invoiceHistorys.Count - 31) / 45;
						// The remainder limit of 40 keeps rows and totals on one final page: 50 +
						// 20 + 40 × 15 + 100 = 770, which is under 792. One more row would reach
						// 785 before the last line's text.
						int remainder = (this.invoiceHistorys.Count - 31) % 45;
						if (remainder > 40)
						{
							// When the remainder is over 40, the extra increment adds a
							// continuation page for those rows. For example, 118 invoices give
							// pageBound 1, remainder 42 and pageBound 3, so two continuation pages
							// hold 45 and 42 rows.
							pageBound += 2;
						}
						else
						{
							pageBound++;
						}
						// The first page takes exactly 31 rows, so invoiceIndex is 31 after this loop.
						for (int j = 0; j < 31; j++)
						{
							// No bounds check is needed here because this branch runs only when
							// Count is at least 31.
							Account.InvoiceHistory invoiceHistory = this.invoiceHistorys[invoiceIndex];
							rowY += 15f;
							pdfPageBase.Canvas.DrawString(invoiceHistory.invoiceNo, this.font12, PdfBrushes.Black, new System.Drawing.PointF(70f, rowY));
							pdfPageBase.Canvas.DrawString(invoiceHistory.PickupDate, this.font12, PdfBrushes.Black, new System.Drawing.PointF(180f, rowY));
							pdfPageBase.Canvas.DrawString(invoiceHistory.Pieces, this.font12, PdfBrushes.Black, new System.Drawing.PointF(320f, rowY));
							pdfPageBase.Canvas.DrawString(invoiceHistory.Total, this.font12, PdfBrushes.Black, new System.Drawing.PointF(390f, rowY));
							pdfPageBase.Canvas.DrawString(invoiceHistory.Balance, this.font12, PdfBrushes.Black, new System.Drawing.PointF(480f, rowY));
							invoiceIndex++;
						}
						// k starts at 1, so pageBound - 1 continuation pages are added, each holding
						// up to 45 rows. With 100 invoices this is one page, leaving invoiceIndex at 76.
						for (int k = 1; k < pageBound; k++)
						{
							PdfPageBase continuationPage = pdfDocument.Pages.Add(PdfPageSize.Letter, pdfMargins);
							// On each continuation page, rows start at 85 and 45 rows end at 50 +
							// 20 + 45 × 15 = 745.
							rowY = 50f;
							continuationPage.Canvas.DrawString("Invoice No.", this.font14B, PdfBrushes.Black, new System.Drawing.PointF(40f, rowY));
							continuationPage.Canvas.DrawString("Transaction Date", this.font14B, PdfBrushes.Black, new System.Drawing.PointF(150f, rowY));
							continuationPage.Canvas.DrawString("Pieces", this.font14B, PdfBrushes.Black, new System.Drawing.PointF(310f, rowY));
							continuationPage.Canvas.DrawString("Total Amt", this.font14B, PdfBrushes.Black, new System.Drawing.PointF(390f, rowY));
							continuationPage.Canvas.DrawString("Balance", this.font14B, PdfBrushes.Black, new System.Drawing.PointF(490f, rowY));
							rowY += 20f;
							continuationPage.Canvas.DrawLine(pen, 35f, rowY, 570f, rowY);
							// Stopping at Count lets the last continuation page be partial, as
							// happens when the remainder is over 40.
							for (int l = 0; l < 45 && invoiceIndex < this.invoiceHistorys.Count; l++)
							{
								Account.InvoiceHistory invoiceHistory = this.invoiceHistorys[invoiceIndex];
								rowY += 15f;
								continuationPage.Canvas.DrawString(invoiceHistory.invoiceNo, this.font12, PdfBrushes.Black, new System.Drawing.PointF(70f, rowY));
								continuationPage.Canvas.DrawString(invoiceHistory.PickupDate, this.font12, PdfBrushes.Black, new System.Drawing.PointF(180f, rowY));
								continuationPage.Canvas.DrawString(invoiceHistory.Pieces, this.font12, PdfBrushes.Black, new System.Drawing.PointF(320f, rowY));
								continuationPage.Canvas.DrawString(invoiceHistory.Total, this.font12, PdfBrushes.Black, new System.Drawing.PointF(390f, rowY));
								continuationPage.Canvas.DrawString(invoiceHistory.Balance, this.font12, PdfBrushes.Black, new System.Drawing.PointF(480f, rowY));
								invoiceIndex++;
							}
						}
						// The final page, with the remaining rows and the totals, is always
						// added, even when no invoices are left to draw.
						if (invoiceIndex <= this.invoiceHistorys.Count)
						{
							PdfPageBase lastPage = pdfDocument.Pages.Add(PdfPageSize.Letter, pdfMargins);
							rowY = 50f;
							lastPage.Canvas.DrawString("Invoice No.", this.font14B, PdfBrushes.Black, new System.Drawing.PointF(40f, rowY));
							lastPage.Canvas.DrawString("Transaction Date", this.font14B, PdfBrushes.Black, new System.Drawing.PointF(150f, rowY));
							lastPage.Canvas.DrawString("Pieces", this.font14B, PdfBrushes.Black, new System.Drawing.PointF(310f, rowY));
							lastPage.Canvas.DrawString("Total Amt", this.font14B, PdfBrushes.Black, new System.Drawing.PointF(390f, rowY));
							lastPage.Canvas.DrawString("Balance", this.font14B, PdfBrushes.Black, new System.Drawing.PointF(490f, rowY));
							rowY += 20f;
							lastPage.Canvas.DrawLine(pen, 35f, rowY, 570f, rowY);
							// This draws the remaining rows. With 100 invoices that is 24 rows, so invoiceIndex
							// ends at 100.
							for (int m = 0; m < remainder && invoiceIndex < this.invoiceHistorys.Count; m++)
							{
								Account.InvoiceHistory invoiceHistory = this.invoiceHistorys[invoiceIndex];
								rowY += 15f;
								lastPage.Canvas.DrawString(invoiceHistory.invoiceNo, this.font12, PdfBrushes.Black, new System.Drawing.PointF(70f, rowY));
								lastPage.Canvas.DrawString(invoiceHistory.PickupDate, this.font12, PdfBrushes.Black, new System.Drawing.PointF(180f, rowY));
								lastPage.Canvas.DrawString(invoiceHistory.Pieces, this.font12, PdfBrushes.Black, new System.Drawing.PointF(320f, rowY));
								lastPage.Canvas.DrawString(invoiceHistory.Total, this.font12, PdfBrushes.Black, new System.Drawing.PointF(390f, rowY));
								lastPage.Canvas.DrawString(invoiceHistory.Balance, this.font12, PdfBrushes.Black, new System.Drawing.PointF(480f, rowY));
								invoiceIndex++;
							}
							// From here the totals block matches the one in the short branch. It
							// is measured from the last row or from the header rule at 70.
							rowY += 20f;
							lastPage.Canvas.DrawLine(pen, 35f, rowY, 570f, rowY);
							rowY += 15f;
							lastPage.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(220f, rowY));
							lastPage.Canvas.DrawString(this.decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(475f, rowY));
							rowY += 15f;
							lastPage.Canvas.DrawString("Past Due : ".PadLeft(30), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(220f, rowY));
							lastPage.Canvas.DrawString(this.decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(475f, rowY));
							rowY += 30f;
							lastPage.Canvas.DrawLine(pen, 300f, rowY, 570f, rowY);
							rowY += 20f;
							lastPage.Canvas.DrawString("Total Due : ".PadLeft(30), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(220f, rowY));
							lastPage.Canvas.DrawString((this.decPastDue + this.decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(475f, rowY));
							string totalDueText = ("$" + (this.decPastDue + this.decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
							pdfDocument.Pages[0].Canvas.DrawString(totalDueText, this.font12B, PdfBrushes.Black, new System.Drawing.PointF(485f, 171f));
						}
					}
				}
				else
				{
					// With no invoices, the totals start right under the table header rule, at 300
					// (280 + 20), and always fit on page one.
					rowY += 20f;
					pdfPageBase.Canvas.DrawLine(pen, 35f, rowY, 570f, rowY);
					rowY += 15f;
					pdfPageBase.Canvas.DrawString("Billing Period Balance : ".PadLeft(30), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(220f, rowY));
					pdfPageBase.Canvas.DrawString(this.decBalance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(475f, rowY));
					rowY += 15f;
					pdfPageBase.Canvas.DrawString("Past Due : ".PadLeft(30), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(220f, rowY));
					pdfPageBase.Canvas.DrawString(this.decPastDue.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(475f, rowY));
					rowY += 30f;
					pdfPageBase.Canvas.DrawLine(pen, 300f, rowY, 570f, rowY);
					rowY += 20f;
					pdfPageBase.Canvas.DrawString("Total Due : ".PadLeft(30), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(220f, rowY));
					pdfPageBase.Canvas.DrawString((this.decPastDue + this.decBalance).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8), this.font14B, PdfBrushes.Black, new System.Drawing.PointF(475f, rowY));
					// The total is still written into the page-one summary box even when the
					// statement lists no invoices.
					string totalDueText = ("$" + (this.decPastDue + this.decBalance).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(9);
					pdfDocument.Pages[0].Canvas.DrawString(totalDueText, this.font12B, PdfBrushes.Black, new System.Drawing.PointF(485f, 171f));
				}
				// The path is relative to the process's current directory and is named by today's
				// date and the trimmed customer name. SaveToFile writes into the Statements folder
				// that the screen makes when it opens.
				path = "Statements\\" + DateTime.Today.ToString("MM.dd.yyyy", CultureInfo.InvariantCulture) + "-" + this.customerName.Trim() + ".pdf";
				// The file is saved before printing. If the save throws, nothing is printed and
				// the catch block reports the error. A same-day statement for a customer with the
				// same trimmed name produces the same path.
				pdfDocument.SaveToFile(path);
				// Printing uses the document's current print settings, with no printer chosen in
				// this method.
				pdfDocument.PrintDocument.Print();
			}
			catch (Exception e)
			{
				// Every failure, including a missing picker date, a bad save path or a print
				// error, ends here. The full exception text is shown to the user and nothing is
				// returned.
				MessageBox.Show("Account - createStatementForOnePerson() " + e.ToString());
			}
		}
	}
}
