/*
 * Serves the app's invoice features by passing each request either to a remote invoice repository
 * or to local repositories for invoices, users and common settings. Almost every public method
 * runs its repository call through Task.Run and wraps the outcome in a BaseService Response, so a
 * thrown exception comes back as an error response rather than propagating. Remote invoice lists
 * are cached into a temp store by GetInvoiceDataToCache and later read together with saved
 * invoices. Prize checking runs through GetPrize, which refreshes and persists the prize list,
 * then PairAward and CheckPrizeWithPrizeData, which match an invoice number against it. A group of
 * parsers reads the left QR code printed on paper invoices into a QRCodeData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYBERIO.Invoice.Gzip;
using static CYBERIO.Invoice.CYBERIOExtensions;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using System.Globalization;
namespace CYBERIO.Invoice
{
	/// <summary>
	/// Stateless apart from the four repositories injected through the constructor; every method
	/// reads or writes through them and keeps no other data between calls.
	/// </summary>
	public class InvoiceService : BaseService
	{
		/// <summary>
		/// Remote invoice service: carrier invoice lists, QR lookups, prize data, love codes,
		/// donation and award calls.
		/// </summary>
		private IInvoiceRepository invoiceRepository;
		/// <summary>
		/// Local invoice storage, covering saved invoices, the temp cache of remote invoices,
		/// images, donation records and the stored prize list.
		/// </summary>
		private ILocalInvoiceRepository localInvoiceRepository;
		/// <summary>
		/// Local user storage; GetPrize writes the updated LastPrizeInfo back through it.
		/// </summary>
		private ILocalUserRrpository localUserRrpository;
		/// <summary>
		/// Local common storage; only used here to record when invoice data was last deleted.
		/// </summary>
		private ILocalCommonRepository localCommonRepository;
		public InvoiceService(IInvoiceRepository invoiceRepository, ILocalInvoiceRepository localInvoiceRepository, ILocalUserRrpository localUserRrpository, ILocalCommonRepository localCommonRepository)
		{
			this.invoiceRepository = invoiceRepository;

			this.localInvoiceRepository = localInvoiceRepository;

			this.localUserRrpository = localUserRrpository;

			this.localCommonRepository = localCommonRepository;
		}

		/// <summary>
		/// Persists the donate status carried on the item; any repository exception becomes an
		/// error response.
		/// </summary>
		public async Task<Response> UpdateDonateStatus(InvoiceItem item)
		{
			try
			{
				await Task.Run(() =>
				{
					localInvoiceRepository.UpdateDonateStatus(item);
				});
				return CreateSucessResponse();
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}
		}

		/// <summary>
		/// Returns the invoice periods the local repository reports for this user without a
		/// carrier.
		/// </summary>
		public async Task<Response<List<string>>> GetInvoicPeriodsWithoutCarrier(UserInfo user)
		{
			try
			{
				return await Task.Run(() =>
				{
					return CreateSucessResponse(localInvoiceRepository.GetInvoicPeriodsWithoutCarrier(user));
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<List<string>>(ex);
			}
		}

		/// <summary>
		/// Deletes every local invoice of the user, then stores the deletion time as the backup
		/// delete time.
		/// </summary>
		public async Task<Response<DateTime>> DeleteAllInvoiceDataByUser(UserInfo user)
		{
			try
			{
				return await Task.Run(() =>
				{
					// Captured before the delete starts, so the same timestamp is both stored and
					// returned to the caller.
					var time = DateTime.Now;
					localInvoiceRepository.DeleteAllInvoiceDataByUser(user);

					// Runs only after the delete succeeded; if the delete throws, the time is
					// neither stored nor returned.
					localCommonRepository.UpdateBackupDeleteTime(user, time);
					return CreateSucessResponse(time);
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<DateTime>(ex);
			}
		}

		/// <summary>
		/// Reads one period's cached remote invoices and saved local invoices and returns them as
		/// one list, temp items first.
		/// </summary>
		public async Task<Response<List<InvoiceItem>>> GetInvoiceDataByCache(string period, UserInfo user)
		{
			try
			{
				var items = await Task.Run(() =>
				{
					var temp = localInvoiceRepository.GetTempInvoiceData(period, user);

					var local = localInvoiceRepository.GetInvoiceData(period, user);

					// Plain concatenation: an invoice present in both stores appears twice in the
					// result.
					return temp.Concat(local).ToList();
				});
				return CreateSucessResponse(items);
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<List<InvoiceItem>>(ex);
			}
		}

		/// <summary>
		/// Clears the temp cache for the user; a null InvPeriod is passed through unchanged for the
		/// repository to interpret.
		/// </summary>
		public async Task<Response> CleanTempInvoiceData(UserInfo user, string InvPeriod = null)
		{
			try
			{
				return await Task.Run(() =>
				{
					localInvoiceRepository.CleanTempInvoiceData(user, InvPeriod);

					return CreateSucessResponse();
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}
		}

		/// <summary>
		/// Fetches carrier invoices covering the periods periodStart through periodEnd from the
		/// remote service and stores them in the local temp cache, optionally replacing the cache
		/// for periodStart.
		/// </summary>
		public async Task<Response> GetInvoiceDataToCache(string periodStart, string periodEnd, UserInfo user, bool deleteOldData = false)
		{
			try
			{
				var req = new CarrierInvoiceReq();

				// The period strings go through the YYYMMToDateTime extension, and .Value assumes
				// the conversion succeeded; a failure throws and is returned as an error response.
				var startInvoicePeriod = periodStart.YYYMMToDateTime();
				DateTime tempStart;

				// The query window starts one month and five days before the start period's date;
				// for example, if the start period converts to 1 March, the window begins on 27
				// January.
				tempStart = startInvoicePeriod.Value.AddMonths(-1);
				tempStart = tempStart.AddDays(-5);

				var tempEnd = periodEnd.YYYMMToDateTime();

				// One month forward then one day back; if the end period converts to 1 April, the
				// window ends on 31 March.
				tempEnd = tempEnd.Value.AddMonths(1);
				tempEnd = tempEnd.Value.AddDays(-1);
				req.StartDate = tempStart.ToString("yyyy/MM/dd");
				req.EndDate = tempEnd.Value.ToString("yyyy/MM/dd");

				var response = await Task.Run(() =>
				{
					return invoiceRepository.GetInvoiceData(req);
				});

				// A non-null CheckResult marks the remote call as failed, and that response is
				// handed back unchanged.
				if (CheckResult(response) != null)
				{
					return response;
				}

				var items = response.Result;

				// The old cache for periodStart is only cleared when the remote call returned at
				// least one invoice, so an empty reply leaves existing cached data in place.
				if (deleteOldData && items.Count > 0 )
				{
					await Task.Run(() =>
					{
						localInvoiceRepository.CleanTempInvoiceData(user, periodStart);
					});
				}

				await Task.Run(() =>
				{
					// Each fetched invoice is tagged with the user's mobile barcode before saving
					// so the cache rows belong to that user.
					foreach (var item in items)
					{
						item.MobileBarcode = user.MobileBarcode;
					}

					if (items != null && items.Any())
					{
						localInvoiceRepository.SaveTempInvoiceData(items);

						// The carrier check time is recorded only when a single period was
						// requested and something was saved.
						if (periodStart == periodEnd)
						{
							localInvoiceRepository.AddChkCarrierTime(periodStart, user);
						}
					}
				});
				return CreateSucessResponse();
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}
		}

		/// <summary>
		/// Stores an image for a saved local invoice, keyed by invoice number, period and user.
		/// </summary>
		public async Task<Response> AddInvoiceImage(string period, string invoiceNum, byte[] image, UserInfo user)
		{
			try
			{
				await Task.Run(() =>
				{
					localInvoiceRepository.AddInvoiceImage(image, invoiceNum, period, user);
				});
				return CreateSucessResponse();
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}
		}

		/// <summary>
		/// Loads the stored image bytes of a saved local invoice for this user.
		/// </summary>
		public async Task<Response<byte[]>> GetInvoiceImage(string period, string invoiceNum, UserInfo user)
		{
			try
			{
				return await Task.Run(() =>
				{
					return CreateSucessResponse(localInvoiceRepository.GetInvoiceImage(invoiceNum, period, user));
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<byte[]>(ex);
			}
		}

		/// <summary>
		/// Records locally that an invoice, keyed by its combined number and period, was donated
		/// under a love code and recipient name.
		/// </summary>
		public async Task<Response> AddDonatedInvoice(string invNumPeriod, string loveCode, string donatedName)
		{
			try
			{
				await Task.Run(() =>
				{
					localInvoiceRepository.AddDonatedInvoice(invNumPeriod, loveCode, donatedName);
				});
				return CreateSucessResponse();
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}
		}

		/// <summary>
		/// Looks up the local donation record for a combined invoice number and period string.
		/// </summary>
		public async Task<Response<string>> GetDonatedInvoice(string invNumPeriod)
		{
			try
			{
				return await Task.Run(() =>
				{
					return CreateSucessResponse(localInvoiceRepository.GetDonatedInvoice(invNumPeriod));
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<string>(ex);
			}
		}

		/// <summary>
		/// Removes one saved local invoice of the user.
		/// </summary>
		public async Task<Response> DeleteInvoiceItem(string period, string invoiceNum, UserInfo user)
		{
			try
			{
				await Task.Run(() =>
				{
					localInvoiceRepository.DeleteInvoice(invoiceNum, period, user);
				});
				return CreateSucessResponse();
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}
		}

		/// <summary>
		/// 檢查是否已存在本地發票
		/// </summary>
		/// <param name="period"></param>
		/// <param name="invoiceNum"></param>
		/// <param name="user"></param>
		/// <returns></returns>
		public async Task<Response<bool>> CheckInvoiceExist(string period, string invoiceNum, UserInfo user)
		{
			// Queries the local repository for an existing saved invoice with this number and
			// period.
			try
			{
				var result = await Task.Run(() =>
				{
					return localInvoiceRepository.CheckInvoiceExist(invoiceNum, period, user);
				});
				return CreateSucessResponse(result);
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<bool>(ex);
			}
		}

		/// <summary>
		/// Same check as CheckInvoiceExist, but asks the repository about carrier invoices.
		/// </summary>
		public async Task<Response<bool>> CheckCarrierInvoiceExist(string period, string invoiceNum, UserInfo user)
		{
			try
			{
				var result = await Task.Run(() =>
				{
					return localInvoiceRepository.CheckCarrierInvoiceExist(invoiceNum, period, user);
				});
				return CreateSucessResponse(result);
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<bool>(ex);
			}
		}


		/// <summary>
		/// 上傳發票影像
		/// </summary>
		/// <param name="req"></param>
		/// <returns></returns>
		public async Task<Response> UploadInvoiceImage(UploadInvoiceImageReq req)
		{
			// Passes the upload request straight to the remote repository and returns its response
			// as is.
			try
			{
				return await Task.Run(() =>
				{
					return invoiceRepository.UploadInvoiceImage(req);
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}
		}

		/// <summary>
		/// 取得發票影像
		/// </summary>
		/// <param name="req"></param>
		/// <returns></returns>
		public async Task<Response> GetInvoiceImage(GetInvoiceImageReq req)
		{
			// Asks the remote repository for an invoice image; its response is returned unchanged.
			try
			{
				return await Task.Run(() =>
				{
					return invoiceRepository.GetInvoiceImage(req);
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}
		}

		/// <summary>
		/// Saves a paper invoice locally, adding an optional note row and, for a winning invoice
		/// scanned with a random number, replacing its fields with remote detail data.
		/// </summary>
		public async Task<Response> AddInvoiceData(InvoiceItem item, UserInfo user, string note = null, string encryptionCode = null, string randomNumber = null)
		{
			// Quantity for the note row; always 1.
			int times = 1;
			try
			{
				if (item == null)
				{
					// A null item is reported as an error response instead of being dereferenced.
					return CreateErrorResponse(new NullReferenceException() { Source = nameof(InvoiceItem) });
				}
				item.MobileBarcode = user.MobileBarcode;

				//新增發票時一般先不會有discription 故不會有次數
				if (!string.IsNullOrEmpty(note))
				{

					// The note becomes a single detail row whose unit price and amount both equal
					// the invoice amount, or 0 when the amount is null.
					item.Details.Add(new InvoiceDetail
					{
						RrowNum = "1",
						Description = note,
						Quantity = times,
						UnitPrice = item.Amount ?? 0,
						Amount = item.Amount ?? 0
					});
				}
				// Only a Winning invoice that came with a random number triggers the remote QR
				// detail lookup; otherwise the item is saved as given.
				if (item.CarrierStatus == CarrierStatus.Winning && randomNumber != null) // 遠端有中獎發票
				{
					var req = new InvoiceDetailReq
					{
						InvNum = item.InvNum,
						InvDate = item.InvDate,
						SellerBan = item.SellerBan,
						Encrypt = encryptionCode,
						RandomNumber = randomNumber,
						InvPeriod = item.InvPeriod
					};
					// Called directly on this class, so a remote failure arrives as ExceptionData
					// in the response rather than as a thrown exception.
					var result = await GetInvoiceDetailDataByQRCode(req);
					if (result.ExceptionData != null)
					{
						// Rethrown so the outer catch turns it into this method's error response
						// and nothing is saved.
						throw result.ExceptionData;
					}
					else if (result.Result != null && result.Result.InvPeriod != null)
					{
						item.RemoteFlag = true;
						item.Details = result.Result.Details;
						item.SellerName = result.Result.SellerName;
						item.InvDate = result.Result.InvDate;
						item.CarrierStatus = result.Result.CarrierStatus;
						item.PrizeData = result.Result.PrizeData;
						item.PrizeChecked = result.Result.PrizeChecked;
						// A null remote amount keeps the local amount; any other value replaces
						// it.
						item.Amount = result.Result.Amount == null ? item.Amount : result.Result.Amount;
					}
				}
				
				// Runs on the caller's thread, not inside Task.Run like the other repository
				// calls.
				localInvoiceRepository.AddInvoiceData(item, user);
				return CreateSucessResponse();
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}
		}

		/// <summary>
		/// 透過發票號碼查詢API發票種類
		/// </summary>
		/// <param name="invNum"></param>
		/// <param name="invDate"></param>
		/// <returns></returns>
		public async Task<Response<InvoiceItem>> GetInvoiceDataFromAPI(string invNum, DateTime invDate)
		{
			// Asks the remote service for the invoice matching this number and date and returns
			// the repository's response directly.
			try
			{
				return await Task.Run(() =>
				{
					return invoiceRepository.GetInvoiceDataByQRCode(
						new ChkInvReq
						{
							InvNum = invNum,
							InvDate = invDate,
						});
				});
			}
			catch (Exception exp)
			{
				return CreateErrorResponse<InvoiceItem>(exp);
			}
		}

		/// <summary>
		/// 取得發票餐點明細
		/// </summary>
		/// <param name="invItem"></param>
		/// <param name="user"></param>
		/// <returns></returns>
		public async Task<Response<InvoiceItem>> GetInvoiceDetail(InvoiceItem invItem, UserInfo user)
		{
			// Loads the item lines of a carrier invoice from the remote service and appends them
			// to the item; any other carrier status returns the item unchanged.
			try
			{
				ChkCarrierInvDetailReq chkCarrierInvDetailReq;
				if (invItem.CarrierStatus == CarrierStatus.UnKnowHave) // 雲端未知有無中獎
				{
					chkCarrierInvDetailReq = new ChkCarrierInvDetailReq
					{
						InvNum = invItem.InvNum,
						Amount = invItem.Amount,
						InvDate = invItem.InvDate,
						SellerName = invItem.SellerName,
						InvPeriod = invItem.InvPeriod,
					}; //雲端發票整併
					var result = await Task.Run(() =>
					{
						return invoiceRepository.ChkCarrierInvDetail(chkCarrierInvDetailReq);
					});
					// Only a successful remote response is copied; otherwise its message is
					// wrapped in a new exception and returned as an error.
					if (CheckResult(result) == null)
					{
						foreach (var inv in result.Result.Details)
						{
							var provider = new NumberFormatInfo();
							provider.NumberDecimalSeparator = ",";
							decimal unitPrice, amount, itemQuantity;
							// InvNumPeriod is the invoice number followed by the period, e.g.
							// number "AB12345678" and period "11004" give "AB1234567811004".
							var item = new InvoiceDetail
							{
								InvNumPeriod = result.Result.InvNum + result.Result.InvPeriod,
								Period = result.Result.InvPeriod,
								RrowNum = inv.RowNum,
								Description = inv.Description,
								Quantity = decimal.TryParse(inv.Quantity, out itemQuantity) ? itemQuantity : 1,
								UnitPrice = decimal.TryParse(inv.UnitPrice, out unitPrice) ? unitPrice : 0,
								Amount = decimal.TryParse(inv.Amount, out amount) ? amount : 0,
								MobileBarcode = user.MobileBarcode
							};

							// Appended to whatever Details the item already holds, so calling this
							// twice on the same item duplicates the lines.
							invItem.Details.Add(item);
						}
						return CreateSucessResponse(invItem);
					}
					else
					{
						return CreateErrorResponse<InvoiceItem>(new Exception(result.Message));
					}
				}
				else
				{
					return CreateSucessResponse(invItem);
				}
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<InvoiceItem>(ex);
			}
		}


		/// <summary>
		/// Deletes the user's local invoices for one period and records the deletion time as the
		/// backup delete time.
		/// </summary>
		public async Task<Response<DateTime>> DeleteInvoiceByPeriod(string period, UserInfo user)
		{
			try
			{
				var time = DateTime.Now;
				await Task.Run(() =>
				{
					localInvoiceRepository.DeleteInvoiceByPeriod(period, user);


				});
				// Executes on the calling thread after the background delete finishes; a throw
				// here skips the success response.
				localCommonRepository.UpdateBackupDeleteTime(user, time);
				return CreateSucessResponse(time);
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<DateTime>(ex);
			}
		}


		/// <summary>
		/// Asks the remote service for full invoice details built from QR code fields;
		/// AddInvoiceData relies on this to enrich winning invoices.
		/// </summary>
		public async Task<Response<InvoiceItem>> GetInvoiceDetailDataByQRCode(InvoiceDetailReq req)
		{
			try
			{
				return await Task.Run(() =>
				{
					return invoiceRepository.GetInvoiceDetailDataByQRCode(req);
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<InvoiceItem>(ex);
			}
		}

		/// <summary>
		/// 取得愛心碼列表
		/// </summary>
		/// <returns></returns>
		public async Task<Response<List<SocialWelfareItem>>> GetLoveCode()
		{
			// Fetches the list of social welfare love codes from the remote service.
			try
			{
				return await Task.Run(() =>
				{
					return invoiceRepository.GetLoveCode();
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<List<SocialWelfareItem>>(ex);
			}
		}

		/// <summary>
		/// Sends the love code setting to the remote service and returns its response.
		/// </summary>
		public async Task<Response> UpdateLoveCode(LoveCodeReq loveCodeReq)
		{
			try
			{
				return await Task.Run(() =>
				{
					return invoiceRepository.UpdateLoveCode(loveCodeReq);
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<NotifySettingModel>(ex);
			}
		}

		/// <summary>
		/// Fetches the love codes currently set for the account from the remote service.
		/// </summary>
		public async Task<Response<List<LoveCodeReq>>> GetSetLoveCode()
		{
			try
			{
				return await Task.Run(() =>
				{
					return invoiceRepository.GetSetLoveCode();
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<List<LoveCodeReq>>(ex);
			}
		}

		/// <summary>
		/// 捐贈發票
		/// </summary>
		/// <param name="req"></param>
		/// <returns></returns>
		public async Task<Response<InvoiceDonationResp>> InvoiceDonation(InvoiceDonationReq req)
		{
			// Sends a donation request to the remote service and returns its response object.
			try
			{
				return await Task.Run(() =>
				{
					return invoiceRepository.InvoiceDonation(req);
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<InvoiceDonationResp>(ex);
			}
		}

		/// <summary>
		/// 送獎
		/// </summary>
		/// <param name="req"></param>
		/// <returns></returns>
		public async Task<Response<SendAwardDataResp>> SendAwardData(SendAwardDataReq req)
		{
			// Submits award data to the remote service.
			try
			{
				return await Task.Run(() =>
				{
					return invoiceRepository.SendAwardData(req);
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<SendAwardDataResp>(ex);
			}
		}

		/// <summary>
		/// 檢查獎項紀錄
		/// </summary>
		/// <returns></returns>
		public async Task<Response<List<GetAwardLogResp>>> GetAwardLog()
		{
			// Retrieves the award log from the remote service.
			try
			{
				return await Task.Run(() =>
				{
					return invoiceRepository.GetAwardLog();
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<List<GetAwardLogResp>>(ex);
			}
		}
		/// <summary>
		/// Stores the given prize list locally for the user.
		/// </summary>
		public async Task<Response> UpdatePrizes(List<PrizeInfo> info, UserInfo user)
		{
			try
			{
				await Task.Run(() =>
				{
					localInvoiceRepository.UpdatePrizeList(info, user);
				});
				return CreateSucessResponse();
			}
			catch (Exception exp)
			{
				return CreateErrorResponse(exp);
			}
		}

		/// <summary>
		/// 發票開獎狀態查詢
		/// </summary>
		/// <param name="req"></param>
		/// <returns></returns>
		public async Task<Response<List<GetAwardInvStatusResp>>> GetAwardInvStatus(List<GetAwardInvStatusReq> req)
		{
			// Sends a batch of invoices to the remote service to look up their award status.
			try
			{
				return await Task.Run(() =>
				{
					return invoiceRepository.GetAwardInvStatus(req);
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<List<GetAwardInvStatusResp>>(ex);
			}
		}

		/// <summary>
		/// 取得發票中獎情形
		/// </summary>
		/// <param name="par"></param>
		/// <returns></returns>
		public async Task<Response<List<PrizeInfo>>> GetPrize(GetPrizeDataParams par)
		{
			// The whole body, including the catch, runs inside Task.Run, so every failure inside
			// it falls back to the locally stored prize list and is still reported as success.
			return await Task.Run(async () =>
			{
				try
				{
					// Offline mode, or no user to compare the last prize stamp against, reads only
					// the local list: all periods when InvPeriod is blank, otherwise a one-element
					// list for that period.
					if (!par.ChkConnect || par.UserInfo == null)
					{
						if (string.IsNullOrWhiteSpace(par.InvPeriod))
						{
							var localList = localInvoiceRepository.GetPrizeList();
							return CreateSucessResponse(localList);
						}
						else
						{
							var localInv = localInvoiceRepository.GetPrizeList(par.InvPeriod);
							return CreateSucessResponse(new List<PrizeInfo>()
							{ localInv });
						}
					}

					// The remote prize time's Message acts as a version stamp for the published
					// prize data.
					var dateTimeResult = invoiceRepository.GetPrizeTime();
					var mainResult = CheckResult(dateTimeResult);
					if (mainResult != null)
					{
						// A failed prize time call is returned as an error, not as the local
						// fallback used in the catch block.
						return CreateErrorResponse<List<PrizeInfo>>(mainResult?.ExceptionData);
					}

					// When the user's stored stamp equals the remote one, the local list is
					// already current and no download is made.
					if (par.UserInfo.LastPrizeInfo == dateTimeResult.Message)
					{
						if (string.IsNullOrWhiteSpace(par.InvPeriod))
						{
							var localList = localInvoiceRepository.GetPrizeList();
							return CreateSucessResponse(localList);
						}
						else
						{
							var localInv = localInvoiceRepository.GetPrizeList(par.InvPeriod);
							return CreateSucessResponse(new List<PrizeInfo>()
							{ localInv });
						}
					}

					var result = new List<PrizeInfo>();
					var normalPrizeData = new Response();
					// Users flagged "Host" get prize data from the normal endpoint, every other
					// flag value from the cloud endpoint, both keyed by the time stamp.
					if (par.UserInfo.CheckPrizeFlag == "Host")
					{
						normalPrizeData = invoiceRepository.GetPrizeDataNormal(dateTimeResult.Message);
					}
					else
					{
						normalPrizeData = invoiceRepository.GetPrizeDataCloud(dateTimeResult.Message);
					}

					var prizeDataResult = CheckResult(normalPrizeData);
					if (prizeDataResult != null)
					{
						return CreateErrorResponse<List<PrizeInfo>>(prizeDataResult.ExceptionData);
					}
					// The prize list arrives gzip-compressed inside the response Message and is
					// unpacked into a List of PrizeInfo.
					result = Gzip<List<PrizeInfo>>.UnZip(normalPrizeData.Message);

					// A null or empty list is treated as a failed download, so the local list and
					// stamp are not overwritten.
					if (result == null || result.Count() <= 0)
					{
						return CreateErrorResponse<List<PrizeInfo>>(new Exception("開獎號碼取得失敗"));
					}

					// The local list is saved before the user's stamp is updated, so a failure
					// between the two leaves an old stamp and forces a new download next time.
					localInvoiceRepository.UpdatePrizeList(result, par.UserInfo);

					par.UserInfo.LastPrizeInfo = dateTimeResult.Message;

					localUserRrpository.UpdateUserInfo(par.UserInfo);

					if (string.IsNullOrWhiteSpace(par.InvPeriod))
					{
						return CreateSucessResponse(result);
					}
					else
					{
						// Picks the entry whose InvoiceYM equals the requested period; if none
						// exists the list contains a single null.
						var awardInv = result.Where(x => x.InvoiceYM == par.InvPeriod)?.FirstOrDefault();
						return CreateSucessResponse(new List<PrizeInfo>()
						{ awardInv});
					}
				}
				catch (Exception)
				{
					// Any exception, whether remote or local, lands here and returns the local
					// data as a success response.
					if (string.IsNullOrWhiteSpace(par.InvPeriod))
					{
						var localList = localInvoiceRepository.GetPrizeList();
						return CreateSucessResponse(localList);
					}
					else
					{
						var localInv = localInvoiceRepository.GetPrizeList(par.InvPeriod);
						return CreateSucessResponse(new List<PrizeInfo>()
						{ localInv });
					}
				}
			});
		}

		/// <summary>
		/// 開頭檢核
		/// 是否為財政部發票
		/// </summary>
		public bool WeakCheckLeftQRCodeIsInvoice(string val)
		{
			// Code point 65279 is U+FEFF, the byte order mark some scanners prepend; it is
			// stripped before any length or pattern checks.
			string encoderLossChar = char.ConvertFromUtf32(65279);
			val = val.Replace(encoderLossChar, string.Empty);
			if (!string.IsNullOrEmpty(val.Trim()))
			{
				// Only the text before the first ':' is examined.
				string qrc = val.Split(':')[0];
				if (qrc.Length >= 17)
				{
					// The first 17 characters must be two capital letters and 15 digits: the
					// 10-character invoice number followed by the 7-digit date. Longer headers
					// pass regardless of what follows.
					qrc = qrc.Substring(0, 17);
					var regex = new Regex(@"^[A-Z]{2}[0-9]{15}$");
					return regex.IsMatch(qrc);
				}
			}
			return false;
		}

		/// <summary>
		/// Parses a left QR code using only the loose 17-character header check; a null input
		/// returns null instead of a Response.
		/// </summary>
		public async Task<Response<QRCodeData>> WeakReadLeftQrCodeHeaderString(string val)
		{
			if (val == null)
			{
				return null;
			}
			var encoderLossChar = char.ConvertFromUtf32(65279);
			val = val.Replace(encoderLossChar, string.Empty);
			try
			{
				var result = await WeakReadLeftQrCodeHeader(val);
				// A string that fails the header check parses to null, which is still wrapped as a
				// success response.
				return CreateSucessResponse(result);
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<QRCodeData>(ex);
			}
		}

		/// <summary>
		/// 讀取左邊條碼
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		private Task<QRCodeData> WeakReadLeftQrCodeHeader(string val)
		{
			return Task.Run(() =>
			{
				// Colon-separated fields; index 0 is the fixed-width header, while indexes 4 and 6
				// are read for the overseas amount case.
				string[] values = val.Split(':');

				if (WeakCheckLeftQRCodeIsInvoice(val))
				{
					var result = new QRCodeData();

					// Fixed offsets: 0-9 invoice number, 10-16 date, 17-20 random code, 29-36
					// hexadecimal total, 37-44 buyer number, 45-52 seller number.
					result.InvoiceNumber = val.Substring(0, 10);

					result.Date = val.Substring(10, 7).YYYMMToDateTimeDay().Value;

					// With 41 or more characters, the 24 characters that end the header are taken
					// as the encryption code; shorter input gets "0" padded with 23 spaces.
					result.EncryptionCode = val.Length >= 41 ? val.Substring(values[0].Length - 24, 24) : "0".PadRight(24);

					if (val.Length >= 21)
					{
						Regex regexRandom = new Regex("^[0-9]{4}$");

						string random = val.Substring(17, 4);

						// A non-digit random code leaves Random at its default value.
						result.Random = regexRandom.IsMatch(random) ? random : result.Random;
					}
					if (val.Length >= 37)
					{
						Regex regexAmount = new Regex("^[A-F0-9]{8}$");

						string amount = val.Substring(29, 8).ToUpper();

						// The total is eight hex digits, e.g. "000000C8" gives 200; anything that
						// is not hex gives 0.
						result.Amout = regexAmount.IsMatch(amount) ? Convert.ToInt32(amount, 16) : 0;
					}

					if (values.Length > 6)
					{
						// When field 4 is "3" and both eight-character amount blocks are all
						// zeros, the amount is taken from field 6 instead.
						if (values[4] == "3" && val.Substring(21, 8) == "".PadLeft(8, '0') && val.Substring(29, 8) == "".PadLeft(8, '0'))
						{
							result.Amout = ConvertOverseasAmount(values[6]);
						}
					}

					if (val.Length >= 45)
					{
						Regex regexBuyer = new Regex("^[0-9]{8}$");

						string bayerNumber = val.Substring(37, 8);

						result.BuyerNumber = regexBuyer.IsMatch(bayerNumber) ? bayerNumber : result.BuyerNumber;
					}
					if (val.Length >= 53)
					{
						Regex regexSeller = new Regex("^[0-9]{8}$");

						string sellerNumber = val.Substring(45, 8);

						result.SellerNumber = regexSeller.IsMatch(sellerNumber) ? sellerNumber : result.SellerNumber;
					}
					// Odd months are rounded up to the following even month; e.g. a date in March
					// or April both give month "04".
					int month = result.Date.Month % 2 == 0 ? result.Date.Month : result.Date.Month + 1;

					string year = result.Date.GetTwYear();

					// The period is the GetTwYear year string followed by the two-digit even
					// month.
					result.Period = year + month.ToString().PadLeft(2, '0');

					return result;
				}
				else
				{
					return null;
				}
			});
		}

		/// <summary>
		/// 檢查左條碼是否為發票
		/// </summary>
		public bool CheckILeftQRCodeIsInvoice(string val)
		{
			// Strict check: after stripping U+FEFF, the header before the first ':' must be
			// exactly 77 characters long.
			if (val == null)
			{
				return false;
			}
			string encoderLossChar = char.ConvertFromUtf32(65279);
			val = val.Replace(encoderLossChar, string.Empty);
			val = val.Split(':').FirstOrDefault();

			if (val == null || val.Length != 77)
			{
				return false;
			}
			// 2 letters, 19 digits (invoice digits, date, random), 16 alphanumerics (two
			// 8-character amount blocks) and 16 digits (buyer and seller): 53 characters, followed
			// by a 24-character encryption code to make 77.
			var regex = new Regex(@"^[A-Z]{2}[0-9]{19}[A-Za-z0-9]{16}[0-9]{16}$");
			if (!string.IsNullOrEmpty(val) && val.Length >= 53)
			{
				string result = val.Substring(0, 53);

				if (regex.IsMatch(result))
				{
					return true;
				}
			}
			return false;
		}

		public async Task<Response<QRCodeData>> ReadQrcodeString(string leftVal, string rightVal)
		{
			try
			{
				var qrCodeData = await ReadLeftQrCodeHeader(leftVal);
				return null;
			}
			catch (Exception)
			{

				return null;
			}

		}

		/// <summary>
		/// Parses a left QR code under the strict 53-character pattern; a string that does not
		/// match comes back as a success response with a null result.
		/// </summary>
		public async Task<Response<QRCodeData>> ReadLeftQrCodeHeaderString(string val)
		{
			var encoderLossChar = char.ConvertFromUtf32(65279);
			val = val.Replace(encoderLossChar, string.Empty);
			try
			{
				var result = await ReadLeftQrCodeHeader(val);
				return CreateSucessResponse(result);
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<QRCodeData>(ex);
			}
		}

		/// <summary>
		/// 讀取左邊條碼
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		private Task<QRCodeData> ReadLeftQrCodeHeader(string val)
		{
			return Task.Run(() =>
			{
				string[] values = val.Split(':');

				// Header before the first ':', while the full split in values is kept for the
				// overseas amount check.
				val = val.Split(':').FirstOrDefault();

				var regex = new Regex(@"^[A-Z]{2}[0-9]{19}[A-Za-z0-9]{16}[0-9]{16}$");

				if (!string.IsNullOrEmpty(val) && val.Length >= 53)
				{
					string result = val.Substring(0, 53);

					// Because the pattern already guaranteed the field formats, the fields below
					// are read without the per-field checks of the loose parser.
					if (regex.IsMatch(result))
					{
						var qrcode = new QRCodeData();

						qrcode.InvoiceNumber = result.Substring(0, 10);
						qrcode.Random = result.Substring(17, 4);

						qrcode.Date = result.Substring(10, 7).YYYMMToDateTimeDay().Value;

						if (values.Length > 6)
						{
							if (values[4] == "3" && val.Substring(21, 8) == "".PadLeft(8, '0') && val.Substring(29, 8) == "".PadLeft(8, '0'))
							{
								qrcode.Amout = ConvertOverseasAmount(values[6]);
							}
							else
							{
								// Standard case: the total is the eight hex characters at offset
								// 29, e.g. "00000064" is 100.
								qrcode.Amout = Convert.ToInt32(result.Substring(29, 8), 16);
							}

						}
						else
						{
							qrcode.Amout = Convert.ToInt32(result.Substring(29, 8), 16);
						}

						qrcode.BuyerNumber = result.Substring(37, 8);
						qrcode.SellerNumber = result.Substring(45, 8);

						int month = qrcode.Date.Month % 2 == 0 ? qrcode.Date.Month : qrcode.Date.Month + 1;

						string year = qrcode.Date.GetTwYear();

						qrcode.Period = year + month.ToString().PadLeft(2, '0');

						// Everything after the 53-character header is taken as the encryption
						// code, whatever its length.
						qrcode.EncryptionCode = val.Substring(53, val.Length - 53);

						return qrcode;
					}
				}
				return null;
			});

		}

		/// <summary>
		/// 超商條碼處理
		/// </summary>
		/// <param name="amount"></param>
		/// <returns></returns>
		private decimal ConvertOverseasAmount(string amount)
		{
			// Null, empty or strings shorter than 10 characters give an amount of 0.
			if (string.IsNullOrEmpty(amount))
			{
				return 0;
			}
			if (amount.Length < 10)
			{
				return 0;
			}
			// The first 8 hex characters are the whole part and the next 2 hex characters are
			// hundredths, e.g. "0000000A05" gives 10 + 5 × 0.01 = 10.05.
			decimal subtotal = Convert.ToInt32(amount.Substring(0, 8).TrimStart('0'), 16);
			decimal thousandth = Convert.ToInt32(amount.Substring(8, 2), 16);
			return subtotal + (thousandth * 0.01M);
		}

		/// <summary>
		/// 取得雲端發票
		/// </summary>
		/// <param name="periods"></param>
		/// <param name="onlyWinningInv"></param>
		/// <returns></returns>
		public async Task<Response<List<InvoiceItem>>> GetCarrierInvoice(IEnumerable<string> periods, bool onlyWinningInv = false)
		{
			// Requests carrier invoices for a window spanning the earliest and latest of the given
			// periods, computed the same way as in GetInvoiceDataToCache.
			try
			{
				return await Task.Run(() =>
				{
					// Sorted as strings, so the periods must have the same width for First and
					// Last to be the earliest and latest. An empty sequence throws in First and
					// comes back as an error response.
					periods = periods.OrderBy(s => s).ToList();
					var req = new CarrierInvoiceReq();

					req.StartDate = periods.First().YYYMMToDateTime().Value.AddMonths(-1).AddDays(-5).ToString("yyyy/MM/dd");
					req.EndDate = periods.Last().YYYMMToDateTime().Value.AddMonths(1).AddDays(-1).ToString("yyyy/MM/dd");
					req.OnlyWinningInv = onlyWinningInv;
					return invoiceRepository.GetInvoiceData(req);
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<List<InvoiceItem>>(ex);
			}
		}

		/// <summary>
		/// Same date window as GetCarrierInvoice, but sent to the donation invoice query.
		/// </summary>
		public async Task<Response<List<InvoiceItem>>> GetInvoiceDonation(IEnumerable<string> periods, bool onlyWinningInv = false)
		{
			try
			{
				return await Task.Run(() =>
				{
					periods = periods.OrderBy(s => s).ToList();
					var req = new CarrierInvoiceReq();

					req.StartDate = periods.First().YYYMMToDateTime().Value.AddMonths(-1).AddDays(-5).ToString("yyyy/MM/dd");
					req.EndDate = periods.Last().YYYMMToDateTime().Value.AddMonths(1).AddDays(-1).ToString("yyyy/MM/dd");
					req.OnlyWinningInv = onlyWinningInv;
					return invoiceRepository.GetInvoiceDonation(req);
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<List<InvoiceItem>>(ex);
			}
		}

		/// <summary>
		/// 取得本機發票
		/// </summary>
		/// <returns></returns>
		public async Task<Response<List<InvoiceItem>>> GetLocalDBInv(string period, UserInfo user)
		{
			// Reads only the saved local invoices of one period, without the temp cache that
			// GetInvoiceDataByCache adds.
			try
			{
				return await Task.Run(() =>
				{
					return CreateSucessResponse(localInvoiceRepository.GetInvoiceData(period, user));
				});

			}
			catch (Exception ex)
			{
				return CreateErrorResponse<List<InvoiceItem>>(ex);
			}
		}



		/// <summary>
		/// 單張發票對獎
		/// </summary>
		/// <param name="invNum"></param>
		/// <param name="invPeriod"></param>
		/// <param name="carrierStatus"></param>
		/// <returns></returns>
		public async Task<Response<PairAwardResult>> PairAward(string invNum, string invPeriod, CarrierStatus carrierStatus)
		{
			// Checks one invoice against the locally stored prize list, without connecting, and
			// reports Win, Lose, NotYet or OutOfRange.
			try
			{
				// ChkConnect false with no period makes GetPrize return every locally stored prize
				// period.
				var prizeInfoResponse = await GetPrize(new GetPrizeDataParams
				{
					ChkConnect = false
				});
				List<PrizeInfo> prizeInfoes = prizeInfoResponse.Result?.Where(o => o.InvoiceYM == invPeriod)?.ToList();

				// No prize data for this period: a period older than the oldest stored one is
				// OutOfRange, anything else is NotYet (not drawn yet or not downloaded).
				if (prizeInfoes?.FirstOrDefault() == null)
				{

					if (prizeInfoResponse.Result == null || !prizeInfoResponse.Result.Any())
					{
						return CreateSucessResponse<PairAwardResult>(new PairAwardResult() { InvoiceStatus = InvoiceStatus.NotYet });
					}
					var tempPeriod = prizeInfoResponse.Result.OrderBy(o => o.InvoiceYM).FirstOrDefault()?.InvoiceYM;
					if (string.IsNullOrWhiteSpace(tempPeriod))
					{
						return CreateSucessResponse<PairAwardResult>(new PairAwardResult() { InvoiceStatus = InvoiceStatus.NotYet });
					}
					// Periods are compared as integers, e.g. "11001" versus oldest "11005" gives
					// 11001 < 11005, so OutOfRange.
					if (Convert.ToInt32(invPeriod) < Convert.ToInt32(tempPeriod))
					{
						return CreateSucessResponse<PairAwardResult>(new PairAwardResult() { InvoiceStatus = InvoiceStatus.OutOfRange, });
					}
					return CreateSucessResponse<PairAwardResult>(new PairAwardResult() { InvoiceStatus = InvoiceStatus.NotYet });
				}

				// Only the first matching period's prize data is used.
				var result = await CheckPrizeWithPrizeData(prizeInfoes.FirstOrDefault().PrizeData, invNum, invPeriod, carrierStatus);

				var erroredResult = CheckResult(result);

				if (erroredResult != null)
				{
					return CreateErrorResponse<PairAwardResult>(erroredResult.ExceptionData);
				}

				return CreateSucessResponse(result.Result);
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<PairAwardResult>(ex);
			}

		}

		/// <summary>
		/// 檢查PairAward
		/// </summary>
		/// <param name="prizeDatas"></param>
		/// <param name="invNum"></param>
		/// <returns></returns>
		public async Task<Response<PairAwardResult>> CheckPrizeWithPrizeData(List<PrizeData> prizeDatas, string invNum, string period, CarrierStatus carrierStatus)
		{
			try
			{
				// Matches every suffix of the invoice number against the prize numbers of the same
				// digit count and returns the best winning prize.
				PairAwardResult result = new PairAwardResult();
				var prizeData = new List<PrizeData>();
				List<PrizeData> realData;
				//雲端發票
				if (carrierStatus != CarrierStatus.UnKnowHave)
				{
					// Entries whose PrizeTypeC contains the cloud marker text are removed for
					// every carrier status except UnKnowHave, which keeps the full list.
					var holdData = prizeDatas.FindAll(x => x.PrizeTypeC.Contains("雲端"));
					if (holdData != null)
					{
						prizeData = prizeDatas.Except(holdData).ToList();
					}
				}
				else
				{
					prizeData = prizeDatas;
				}

				realData = new List<PrizeData>();
				//位數檢查
				for (int i = 3; i <= 10; i++)
				{
					if (invNum.Length >= i)
					{
						string subInvNum = invNum.Substring(invNum.Length - i, i);
						var linqResult = prizeData.Where(p => p.PrizeDigit == i)
							.Where(p => p.PrizeNum.Any(n => n == subInvNum));
						if (linqResult != null && linqResult.Any())
						{
							var find = linqResult.FirstOrDefault();
							// A copy of the matched prize whose PrizeNum holds only the matching
							// suffix, leaving the stored prize data untouched.
							var data = new PrizeData()
							{
								DBPrizeType = find.DBPrizeType,
								PrizeType = find.PrizeType,
								PrizeTypeC = find.PrizeTypeC,
								PrizeAmount = find.PrizeAmount,
								PrizeAmountC = find.PrizeAmountC,
								PrizeDigit = find.PrizeDigit,
								PrizeNum = new List<string>() { subInvNum },
							};
							realData.Add(data);
						}
					}
				}


				//CheckLast3 須放在有號碼中獎檢查之後
				if (realData != null && realData.Any())//檢查號碼
				{
					result.InvoiceStatus = InvoiceStatus.Win;
					// When several suffixes win, the prize with the largest PrizeAmount is
					// reported.
					result.PrizeData = realData.OrderByDescending(p => p.PrizeAmount).FirstOrDefault();
					return CreateSucessResponse(result);
				}
				else
				{
					// 檢查尾數3碼 要在檢查其他數字之後
					if (invNum.Length == 3)
					{
						// Only a three-character input, i.e. just the last three digits, is
						// compared against the last three digits of the full prize numbers.
						CheckLast3(result, prizeData, invNum, period);
					}
					// Set even when CheckLast3 found a match; callers must read Last3Meets and
					// PrizeData to see that partial match.
					result.InvoiceStatus = InvoiceStatus.Lose;
					return CreateSucessResponse(result);
				}


			}
			catch (Exception ex)
			{
				return CreateErrorResponse<PairAwardResult>(ex);
			}
		}

		private static void CheckLast3(PairAwardResult result, List<PrizeData> prizeData, string invoiceNumber, string period)
		{
			// Only DrawPosition and SixDic prizes are considered, and only numbers with at least
			// three characters, whose last three are compared.
			var tempData = prizeData.Where(c => c.PrizeType == PrizeTypes.DrawPosition || c.PrizeType == PrizeTypes.SixDic)
					.Where(c => c.PrizeNum.Any(x => x.Length >= 3 && x.Substring(x.Length - 3, 3) == invoiceNumber));
			if (tempData.Any())
			{
				// Sets Last3Meets and PrizeData on the shared result; InvoiceStatus is left for
				// the caller to set.
				result.Last3Meets = true;
				result.PrizeData = tempData.FirstOrDefault();
			}
		}

		/// <summary>
		/// 對獎檢查
		/// </summary>
		/// <param name="req"></param>
		/// <returns></returns>
		public async Task<Response<List<ChkInvPrizeResp>>> ChkInvPrize(List<ChkInvPrizeReq> req)
		{
			// Sends a batch of invoices to the remote prize check and returns its per-invoice
			// responses.
			try
			{
				return await Task.Run(() =>
				{
					return invoiceRepository.ChkInvPrize(req);
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<List<ChkInvPrizeResp>>(ex);
			}
		}

		/// <summary>
		/// 將API發票快取寫入DB
		/// </summary>
		/// <param name="invoiceItems"></param>
		/// <returns></returns>
		public async Task<Response> SaveTempInvoiceData(List<InvoiceItem> invoiceItems)
		{
			// Writes a list of remote invoices into the local temp cache without setting
			// MobileBarcode, unlike GetInvoiceDataToCache.
			try
			{
				await Task.Run(() =>
				{
					localInvoiceRepository.SaveTempInvoiceData(invoiceItems);
				});
				return CreateSucessResponse();
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}
		}

		public async Task<Response> SavePaperInvoiceData(List<InvoiceItem> invoiceItems, UserInfo user)
		{
			// Saves each paper invoice in order; the first failure stops the loop and leaves the
			// invoices already saved in place.
			try
			{
				foreach (var inv in invoiceItems)
				{
					await Task.Run(() =>
					{
						localInvoiceRepository.AddInvoiceData(inv, user);
					});
				}
				return CreateSucessResponse();
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}
		}

		/// <summary>
		/// 從DB取得API發票快取
		/// </summary>
		/// <param name="invNumPeriod"></param>
		/// <param name="user"></param>
		/// <returns></returns>
		public async Task<Response<InvoiceItem>> GetTempInvoiceData(string invNumPeriod, UserInfo user)
		{
			// Reads one cached remote invoice by its combined number and period; the placeholder
			// created here is replaced by whatever the repository returns.
			try
			{
				var invItem = new InvoiceItem();
				await Task.Run(() =>
				{
					invItem = localInvoiceRepository.GetLocalTempInvoiceItem(invNumPeriod, user);
				});

				return CreateSucessResponse(invItem);
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<InvoiceItem>(ex);
			}
		}

		/// <summary>
		/// Stores an image for a cached temp invoice, separate from images of saved local invoices.
		/// </summary>
		public async Task<Response> AddTempInvoiceImage(string period, string invoiceNum, byte[] image, UserInfo user)
		{
			try
			{
				await Task.Run(() =>
				{
					localInvoiceRepository.AddTempInvImage(image, invoiceNum, period, user);
				});
				return CreateSucessResponse();
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}
		}

		/// <summary>
		/// Loads the image bytes of a cached temp invoice for this user.
		/// </summary>
		public async Task<Response<byte[]>> GetTempInvoiceImage(string period, string invoiceNum, UserInfo user)
		{
			try
			{
				return await Task.Run(() =>
				{
					return CreateSucessResponse(localInvoiceRepository.GetTempInvoiceImage(invoiceNum, period, user));
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<byte[]>(ex);
			}
		}

		/// <summary>
		/// Deletes a temp invoice image by invoice number and period; unlike the other image calls,
		/// no user is passed.
		/// </summary>
		public async Task<Response> DeleteTempInvoiceImage(string period, string invoiceNum)
		{
			try
			{
				await Task.Run(() =>
				{
					localInvoiceRepository.DeleteTempImage(invoiceNum, period);
				});
				return CreateSucessResponse();
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}
		}

		/// <summary>
		/// 檢查是否可下載中獎清單(true 可下載 false不可下載不用下載)
		/// </summary>
		/// <returns></returns>
		public async Task<Response<bool>> CheckAwardNotify()
		{
			// Asks the remote service whether the winning list can be downloaded; true means it
			// can, false means it cannot or need not be.
			try
			{
				return await Task.Run(() =>
				{
					return invoiceRepository.CheckAwardNotify();
				});
			}
			catch (Exception ex)
			{
				return CreateErrorResponse<bool>(ex);
			}
		}
	}
}
