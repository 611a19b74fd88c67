-- The database views of WebAppHis for SQLite. On SQL Server they come from the Migrations; SQLite
-- gets its tables from EnsureCreated and then these statements from SqliteViews.Create, which runs
-- only the views the context maps with ToView and the helper objects those views name.
-- Translation rules: no schema prefixes (EF Core drops schemas on SQLite), ISNULL -> IFNULL,
-- + on strings -> ||, TOP (n) -> LIMIT n. EF Core stores decimals as TEXT on SQLite: arithmetic and
-- SUM convert them to numbers, MAX/MIN need a CAST. Statements end with ";" at the end of a line.

-- dbo.ToShamsi / dbo.ToShamsiFull: one row per day from 1900-01-01 to 2100-12-31, keyed by the
-- Julian day number (CAST(julianday(date) + 0.5 AS INTEGER)), holding the Persian (Jalali) date as
-- yyyy/MM/dd. ToShamsi(x) is the Shamsi of x's day, ToShamsiFull(x, 1) adds the time as " HH:mm".
CREATE TABLE IF NOT EXISTS ShamsiCalendar (Jdn INTEGER PRIMARY KEY, Shamsi TEXT NOT NULL);

-- Jalali arithmetic: d counts days in 33-year cycles of 12053 days and 4-year groups of 1461 days,
-- then the first six months have 31 days and the next ones 30.
INSERT INTO ShamsiCalendar (Jdn, Shamsi)
SELECT Jdn, printf('%04d/%02d/%02d', jy,
       CASE WHEN r < 186 THEN 1 + r / 31 ELSE 7 + (r - 186) / 30 END,
       CASE WHEN r < 186 THEN 1 + r % 31 ELSE 1 + (r - 186) % 30 END)
FROM (SELECT Jdn, jy + CASE WHEN r2 > 365 THEN (r2 - 1) / 365 ELSE 0 END AS jy,
             CASE WHEN r2 > 365 THEN (r2 - 1) % 365 ELSE r2 END AS r
      FROM (SELECT Jdn, -1595 + 33 * (d / 12053) + 4 * (d % 12053 / 1461) AS jy, d % 12053 % 1461 AS r2
            FROM (WITH RECURSIVE days(Jdn) AS (SELECT 2415021 UNION ALL SELECT Jdn + 1 FROM days WHERE Jdn < 2488434)
                  SELECT Jdn, Jdn - 1365393 AS d FROM days)))
WHERE NOT EXISTS (SELECT 1 FROM ShamsiCalendar);

-- ReceptionTable: migration doctorVisit1 (20240607), plus TurnNo, which the view type reads.
CREATE VIEW IF NOT EXISTS ReceptionTable AS
SELECT 0 AS Row, a.Id, auI.LastName AS InsertedByUser, auU.LastName AS UpdatedByUser,
       (SELECT Shamsi || strftime(' %H:%M', a.DateIn) FROM ShamsiCalendar WHERE Jdn = CAST(julianday(a.DateIn) + 0.5 AS INTEGER)) AS PersianDateIn,
       (SELECT Shamsi FROM ShamsiCalendar WHERE Jdn = CAST(julianday(a.VisitDate) + 0.5 AS INTEGER)) AS PersianVisitDate,
       CASE p.NationalCode WHEN '0000000000' THEN a.UnknownPatientName ELSE p.LastName || ' - ' || p.FirstName END AS FullName,
       p.NationalCode, d.LastName AS DoctorName, a.PatientID, a.InitialBiography, pr1.LastName AS Provider1,
       IFNULL((SELECT SUM(se.PayAmount) FROM ServiceEvent AS se WHERE se.IsActive = 1 AND se.AdmissionId = a.Id), 0) AS PayAmounts,
       IFNULL((SELECT SUM(ba.Amount) FROM BillingAccount AS ba WHERE ba.AdmissionId = a.Id AND ba.CashOperationType = 0), 0) AS PaidAmounts,
       IFNULL((SELECT SUM(ba.Amount) FROM BillingAccount AS ba WHERE ba.AdmissionId = a.Id AND ba.CashOperationType = 1), 0) AS RefundAmounts,
       IFNULL((SELECT SUM(ba.Amount) FROM BillingAccount AS ba WHERE ba.AdmissionId = a.Id AND ba.CashOperationType = 2), 0) AS DiscountAmounts,
       (SELECT ar.ReasonName FROM AdmissionReason AS ar WHERE ar.Id = a.AdmissionReasonID) AS ReasonName,
       (SELECT acr.CancelReaseonName FROM AdmissionCancelReason AS acr WHERE acr.Id = a.CancelReasonID) AS CancelReasonName,
       a.IsActive, a.AccountStatusType, a.InsertDate, pr2.LastName AS Provider2, p.FirstName, p.LastName, a.DateIn, a.ProviderID2, a.UnknownPatientName, a.VisitFamilyType,
       a.LocationID, (SELECT Shamsi || strftime(' %H:%M', a.DateOut) FROM ShamsiCalendar WHERE Jdn = CAST(julianday(a.DateOut) + 0.5 AS INTEGER)) AS PersianDateOut,
       i.InsurerName AS InsurerName1, i2.InsurerName AS InsurerName2, a.InsertedBy, a.UpdatedBy, IFNULL(a.PrintRates, 0) AS PrintRates,
       IFNULL(a.IsComplete, 0) AS IsCompleteAdmission, IFNULL(a.DoctorVisitType, 0) AS DoctorVisitType,
       CASE IFNULL(a.DoctorVisitType, 0) WHEN 0 THEN 'جدید' ELSE 'ویزیت شده' END AS DoctorVisitTypeName,
       (SELECT Shamsi || strftime(' %H:%M', a.DoctorVisitDate) FROM ShamsiCalendar WHERE Jdn = CAST(julianday(a.DoctorVisitDate) + 0.5 AS INTEGER)) AS PersianDoctorVisitDate,
       a.DoctorID, d.UserID AS DoctorUserId, a.PulseRate, a.Sys, a.Dis, a.BS, a.Fever,
       'Press : ' || IFNULL(a.Dis, '') || '/' || IFNULL(a.Sys, '') || ' Rate : ' || IFNULL(a.PulseRate, '') || ' Bs : ' || IFNULL(a.BS, '') || ' Fever : ' || IFNULL(a.Fever, '') AS VisitFields,
       a.TurnNo
FROM Admission AS a
INNER JOIN Doctors AS d ON a.DoctorID = d.Id
INNER JOIN Patient AS p ON a.PatientID = p.Id
INNER JOIN AppUsers AS auI ON a.InsertedBy = auI.Id
INNER JOIN Insurer AS i ON a.InsurerID = i.Id
INNER JOIN Insurer AS i2 ON a.InsurerID2 = i2.Id
LEFT JOIN AppUsers AS pr1 ON a.ProviderID = pr1.Id
LEFT JOIN AppUsers AS auU ON a.UpdatedBy = auU.Id
LEFT JOIN AppUsers AS pr2 ON a.ProviderID2 = pr2.Id;

-- PatientHasDrugView: migration reasonStandard (20240801). One row per active outpatient admission
-- (AdmissionType 1) that has a drug service.
CREATE VIEW IF NOT EXISTS PatientHasDrugView AS
SELECT a.Id, p.LastName || ' ' || p.FirstName AS FullName, p.NationalCode, ar.ReasonName, d.LastName AS DoctorName,
       (SELECT Shamsi || strftime(' %H:%M', a.DateIn) FROM ShamsiCalendar WHERE Jdn = CAST(julianday(a.DateIn) + 0.5 AS INTEGER)) AS PersianDateIn,
       a.AccountStatusType,
       CASE a.AccountStatusType WHEN 2 THEN 'تحویل شده' ELSE 'باز' END AS AccountStatusTypeName,
       CASE a.DrugStatusType WHEN 1 THEN 'تحویل شده' ELSE 'باز' END AS DrugStatusTypeName,
       a.DateIn, 0 AS Row, a.IsActive, a.LocationID, a.Id AS AdmissionId, IFNULL(a.DoctorVisitType, 0) AS DoctorVisitType,
       IFNULL(a.DrugStatusType, 0) AS DrugStatusType, a.DrugDeliveredDateTime
FROM Admission AS a
INNER JOIN ServiceEvent AS se ON a.Id = se.AdmissionId
INNER JOIN MasterService AS ms ON se.MasterServiceId = ms.Id
INNER JOIN AdmissionReason AS ar ON a.AdmissionReasonID = ar.Id
INNER JOIN Patient AS p ON a.PatientID = p.Id
INNER JOIN Doctors AS d ON a.DoctorID = d.Id
WHERE a.AdmissionType = 1 AND a.IsActive = 1
GROUP BY a.Id, p.FirstName, p.LastName, p.NationalCode, ar.ReasonName, d.LastName, ms.IsDrug, a.DateIn, a.AccountStatusType, a.IsActive, a.LocationID,
         a.DoctorVisitType, a.DrugStatusType, a.DrugDeliveredDateTime
HAVING ms.IsDrug = 1 AND a.IsActive = 1;

-- ConsumerServicesView: migration reasonStandard (20240801), TOP (100) PERCENT, so no limit. The view type
-- also has Name, which the T-SQL lacks: it is built as the callers build it ("ServiceName - PersianName").
CREATE VIEW IF NOT EXISTS ConsumerServicesView AS
SELECT se.MasterServiceId, ms.ServiceName || IFNULL(' - ' || NULLIF(ms.PersianName, ''), '') AS Name, ms.ServiceName, ms.PersianName, a.DoctorID,
       MAX(CAST(se.Qty AS REAL)) AS Qty, COUNT(a.DoctorID) AS CounterId, IFNULL(msgc.IsDrugGroup, 0) AS IsDrug, a.LocationID, ms.DisplayServiceName,
       ms.GroupCategoryId, ms.SubCategoryId
FROM MasterService AS ms
INNER JOIN ServiceEvent AS se ON ms.Id = se.MasterServiceId
INNER JOIN Admission AS a ON se.AdmissionId = a.Id
INNER JOIN MasterServiceGroupCategory AS msgc ON ms.GroupCategoryId = msgc.Id
WHERE se.IsActive = 1
GROUP BY ms.ServiceName, ms.PersianName, a.DoctorID, IFNULL(msgc.IsDrugGroup, 0), se.MasterServiceId, a.LocationID, ms.DisplayServiceName, ms.GroupCategoryId, ms.SubCategoryId;

-- MasterServiceWithInsuranceHistory (helper of MasterServicePriceView): migration prive_view_isDrug
-- (20230607). Each service under each insurer tariff of a location, with its RVU coefficients.
CREATE VIEW IF NOT EXISTS MasterServiceWithInsuranceHistory AS
SELECT ms.NationalCode, ms.ServiceName, ihd.StartDate, ihd.EndDate, ihd.ApplyDate, ihd.ProfessionalValue, ihd.TechnicalValue, ihd.AnesthesiaValue, ihd.FixedCostValue,
       ihd.IsFixedCost, l.LocationName, i.InsurerName, i.InPatientPercentage, i.OutPatientPercentage, i.UnderCarePatientPercentage, r.HasStar, r.HasSign, r.HasAddition,
       r.ServiceName AS RvuServiceName, r.KProfessional, r.KTechnical, r.KAnesthesia, r.Release,
       IFNULL(ihd.ProfessionalValue * r.KProfessional, 0) AS KP, IFNULL(ihd.TechnicalValue * r.KTechnical, 0) AS KT, IFNULL(ihd.AnesthesiaValue * r.KAnesthesia, 0) AS KA,
       ih.InsurersLocationsId, ih.HistoryName, ms.DisplayServiceName, i.InsurerType, ihd.DiffrentInsurerPercent, ihd.IsDiffrentInsurerPercent, i.InsuranceBoxId,
       ib.Name AS BoxName, il.HasDiffrence, il.MultiValue, l.ParentLocationID, msic.MasterServiceId, msic.InsurerHistoryId, ihd.InsurerHistoryId AS ihdId, ib.Id,
       ih.InsurerId, msic.IsInsurerCovered, il.LocationId AS LocationID, ihd.Id AS InsurerHistoryDetailId, ms.GroupCategoryId, ms.SubCategoryId, ihd.IsActive,
       ms.RasaServiceCode, sc.SubCategoryName, ms.IsActive AS msIsActive, ms.IsDrug
FROM MasterService AS ms
INNER JOIN MasterServiceInsuranceContract AS msic ON ms.Id = msic.MasterServiceId
INNER JOIN InsurerHistory AS ih ON msic.InsurerHistoryId = ih.Id
INNER JOIN InsurerHistoryDetail AS ihd ON ih.Id = ihd.InsurerHistoryId
INNER JOIN InsurersLocations AS il ON ih.InsurersLocationsId = il.Id
INNER JOIN Locations AS l ON il.LocationId = l.Id
INNER JOIN Insurer AS i ON ih.InsurerId = i.Id AND il.InsurerId = i.Id
INNER JOIN InsuranceBox AS ib ON i.InsuranceBoxId = ib.Id
INNER JOIN MasterServiceSubCategory AS sc ON ms.SubCategoryId = sc.Id
LEFT JOIN RVUServices AS r ON ms.NationalCode = r.NationalCode;

-- View_Doctor: no T-SQL in the Migrations; each doctor with the specialty (field) the doctor works in.
CREATE VIEW IF NOT EXISTS View_Doctor AS
SELECT Id AS DoctorId, IFNULL(DoctorFieldId, 0) AS DoctorFieldId
FROM Doctors;

-- MasterServicePriceView: migration prive_view_isDrug (20230607). Total = KP + KT + KA; the insurer
-- pays nothing on starred services; a fixed-cost tariff replaces the total.
CREATE VIEW IF NOT EXISTS MasterServicePriceView AS
SELECT CASE IsFixedCost WHEN 1 THEN FixedCostValue ELSE Total END AS TotalAmount, Total, InsurerAmount, MasterServiceId, NationalCode, ServiceName, InsurerHistoryId,
       InsurerHistoryDetailId, InsurersLocationsId, HistoryName, StartDate, EndDate, ApplyDate, ProfessionalValue, TechnicalValue, AnesthesiaValue, FixedCostValue, IsFixedCost,
       LocationID, LocationName, InsurerName, InPatientPercentage, OutPatientPercentage, UnderCarePatientPercentage, HasStar, HasSign, HasAddition, RvuServiceName,
       KProfessional, KTechnical, KAnesthesia, Release, KP, KT, KA, InsurerId, InsurerType, DiffrentInsurerPercent, IsDiffrentInsurerPercent, InsuranceBoxId, BoxName,
       HasDiffrence, MultiValue, ParentLocationID, GroupCategoryId, SubCategoryId, IsActive, RasaServiceCode, SubCategoryName, DisplayServiceName, msIsActive, IsDrug
FROM (SELECT IFNULL(KP + KT + KA, 0) AS Total, CASE WHEN HasStar = 1 THEN 0 ELSE (KP + KT + KA) END AS InsurerAmount, *
      FROM MasterServiceWithInsuranceHistory) AS x;

-- AdmissionView: no current T-SQL (migration Chg_Admission_View of 2021 names columns that no longer
-- exist); written after it from the view type's columns and today's tables. The letter, mission and
-- Janbaz office fields come from the admission's AdmissionInformations row, if any.
CREATE VIEW IF NOT EXISTS AdmissionView AS
SELECT CASE p.NationalCode WHEN '0000000000' THEN a.UnknownPatientName ELSE p.LastName || ' - ' || p.FirstName END AS FullName,
       p.FirstName, p.LastName, p.NationalCode, p.JanbazCode, p.JanbazPercent, p.JanbaziCityID, p.JanbaziLocationId, p.WorkPlace,
       d.FirstName || '  ' || d.LastName AS DoctorName, l.LocationName, d.RegisterationNo, a.Id AS AdmissionId, i1.InsurerName AS Bimeh1, i2.InsurerName AS Bimeh2,
       a.AdmissionType,
       (SELECT Shamsi FROM ShamsiCalendar WHERE Jdn = CAST(julianday(a.VisitDate) + 0.5 AS INTEGER)) AS PVisitDate,
       (SELECT Shamsi FROM ShamsiCalendar WHERE Jdn = CAST(julianday(a.DateIn) + 0.5 AS INTEGER)) AS PDateIn,
       a.PageNo, a.InsuranceNo, a.InsuranceSerialNo, a.InsuranceNo2, a.InsuranceSerialNo2, i1.InsurerName, a.InsurerID2,
       CASE p.Gender WHEN 1 THEN 'آقای ' ELSE 'خانم ' END AS gender, ai.Recepiant,
       (SELECT Shamsi FROM ShamsiCalendar WHERE Jdn = CAST(julianday(ai.InfoStartDate) + 0.5 AS INTEGER)) AS PInfoStartDate,
       (SELECT Shamsi FROM ShamsiCalendar WHERE Jdn = CAST(julianday(ai.InfoEndDate) + 0.5 AS INTEGER)) AS PInfoEndDate,
       ai.SessionQty,
       (SELECT Shamsi FROM ShamsiCalendar WHERE Jdn = CAST(julianday(ai.NextVisitDate) + 0.5 AS INTEGER)) AS PNextVisitDate,
       (SELECT Shamsi FROM ShamsiCalendar WHERE Jdn = CAST(julianday(ai.CompleteDate) + 0.5 AS INTEGER)) AS PCompleteDate,
       ai.Title, ai.LetterSigner, ai.LetterNo,
       (SELECT Shamsi FROM ShamsiCalendar WHERE Jdn = CAST(julianday(ai.LetterDate) + 0.5 AS INTEGER)) AS PLetterDate,
       ai.Description, lp.LocationName AS Parent, a.VisitDate, ai.NextVisitDate, ai.CompleteDate, ai.InfoStartDate, ai.InfoEndDate, ai.LetterDate, a.DoctorID,
       a.LocationID, l.ParentLocationID, a.DateIn, ai.SignerTitle, lp.Image,
       (SELECT Shamsi FROM ShamsiCalendar WHERE Jdn = CAST(julianday(p.BirthDate) + 0.5 AS INTEGER)) AS PBirthDate,
       lp.LocationDisplayName AS ParentLocationDisplayName, l.LocationDisplayName, u.FirstName || ' ' || u.LastName AS ProviderName,
       (SELECT pr.RecordNo FROM PatientRecords AS pr WHERE pr.PatientID = p.Id AND pr.LocationID = l.ParentLocationID LIMIT 1) AS RecordNo,
       p.Address, p.HomeTel, p.PhoneNumber, p.FatherName, p.Gender AS PTGender,
       (SELECT ar.ReasonName FROM AdmissionReason AS ar WHERE ar.Id = a.AdmissionReasonID LIMIT 1) AS ReasonName, a.AdmissionReasonID, ai.BonyadCertNo AS CertNo,
       CASE ai.IsComplete WHEN 1 THEN 'تکمیل ' ELSE ' ناقص' END AS IsCompleteCase, IFNULL(ai.IsComplete, 0) AS IsComplete, jo.JanbazOfficeName,
       l.TechnicalManagerTitle, l.TechnicalManagerFirstName || l.TechnicalManagerLastName AS TechnicalManagerName, l.ManagerTitle, l.ManagerName,
       IFNULL(ai.HasNeedNextVisit, 0) AS HasNeedNextVisit, a.ProviderID, ai.JanbazOfficeId, a.InsurerID, IFNULL(ai.EndKM, 0) AS EndKM, ai.EndPoint,
       IFNULL(ai.StartKM, 0) AS StartKM, ai.StartPoint, a.IsActive, a.AccountStatusType, a.UnknownPatientName, a.Insurer1Percent,
       IFNULL(a.VisitFamilyType, 0) AS VisitFamilyType, CASE a.VisitFamilyType WHEN 1 THEN 'فرد' WHEN 2 THEN 'زوج' ELSE '-' END AS VisitFamilyTypeName,
       u2.FirstName || ' ' || u2.LastName AS ProviderName2, ai.InfoStartTime, ai.InfoEndTime, ai.MissionQty, a.PatientID,
       fr.RelationName AS FamilyRelationName, ai.PlaceOfServices, p.FamillyRelationId, msd.MaritalName AS MaritalStatusName, el.EducationName AS EducationLevelName,
       CASE WHEN p.IsIsargar = 1 THEN 'ایثارگر' END AS Isargar
FROM Admission AS a
INNER JOIN Locations AS l ON a.LocationID = l.Id
INNER JOIN Doctors AS d ON a.DoctorID = d.Id
INNER JOIN Patient AS p ON a.PatientID = p.Id
INNER JOIN Insurer AS i1 ON a.InsurerID = i1.Id
INNER JOIN Locations AS lp ON l.ParentLocationID = lp.Id
LEFT JOIN AdmissionInformations AS ai ON ai.AdmissionId = a.Id
LEFT JOIN JanbazOffice AS jo ON ai.JanbazOfficeId = jo.Id
LEFT JOIN Insurer AS i2 ON a.InsurerID2 = i2.Id
LEFT JOIN AppUsers AS u ON a.ProviderID = u.Id
LEFT JOIN AppUsers AS u2 ON a.ProviderID2 = u2.Id
LEFT JOIN FamillyRelation AS fr ON p.FamillyRelationId = fr.Id
LEFT JOIN MaritalStatusData AS msd ON p.MaritalStatus = msd.Id
LEFT JOIN EducationLevels AS el ON p.EducationLevel = el.Id;

-- AdmissionViewWithAmount: no T-SQL in the Migrations; AdmissionView plus the doctor's national
-- code and the service-event amounts, summed per admission and per service-event state
-- (IsActiveSe), so an admission with active and cancelled services gives two rows.
CREATE VIEW IF NOT EXISTS AdmissionViewWithAmount AS
SELECT v.*, (SELECT dn.NationalCode FROM Doctors AS dn WHERE dn.Id = v.DoctorID) AS DoctorNationalCode, IFNULL(s.IsActive, 0) AS IsActiveSe,
       s.TotalAmount, s.PatientAmount, s.Insurer1ShareAmount, s.Insurer1TotalAmount, s.PayAmount, s.Insurer2TotalAmount, s.Insurer2ShareAmount
FROM AdmissionView AS v
LEFT JOIN (SELECT AdmissionId, IsActive, SUM(TotalAmount) AS TotalAmount, SUM(PatientAmount) AS PatientAmount, SUM(Insurer1ShareAmount) AS Insurer1ShareAmount,
                  SUM(Insurer1TotalAmount) AS Insurer1TotalAmount, SUM(PayAmount) AS PayAmount, SUM(Insurer2TotalAmount) AS Insurer2TotalAmount,
                  SUM(Insurer2ShareAmount) AS Insurer2ShareAmount
           FROM ServiceEvent GROUP BY AdmissionId, IsActive) AS s ON s.AdmissionId = v.AdmissionId;

-- CashTurnOversView: no T-SQL in the Migrations; one row per BillingAccount entry (receipt, refund
-- or discount) of an admission, with its cash row (payment type), the location and its parent, the
-- patient and the users who inserted and last updated it. Names are the enums' display names.
CREATE VIEW IF NOT EXISTS CashTurnOversView AS
SELECT ba.Amount, IFNULL(c.PaymentType, 0) AS PaymentType, a.LocationID AS LocationId, ui.UserName, ui.FirstName || ' ' || ui.LastName AS InserterFullName,
       l.LocationName, l.LocationDisplayName, ba.InsertedBy AS UserId, ba.CashOperationType,
       CASE c.PaymentType WHEN 0 THEN 'نقدی' WHEN 1 THEN 'کارت خوان' WHEN 2 THEN 'کش لس' WHEN 3 THEN 'کارت خوان سیار' END AS PaymentTypeName,
       CASE ba.CashOperationType WHEN 0 THEN 'دریافت' WHEN 1 THEN 'بازپرداخت' WHEN 2 THEN 'تخفیف' END AS CashOperationTypeName,
       lp.LocationDisplayName AS ParentLocationDisplayName, lp.LocationName AS ParentLocationName, l.ParentLocationID,
       uu.FirstName || ' ' || uu.LastName AS UpdaterFullName, ba.InsertedBy, ba.UpdatedBy, ba.InsertDate, ba.UpdateDate,
       (SELECT Shamsi || strftime(' %H:%M', ba.InsertDate) FROM ShamsiCalendar WHERE Jdn = CAST(julianday(ba.InsertDate) + 0.5 AS INTEGER)) AS PInsertDate,
       p.FirstName, p.LastName, ba.AdmissionId, ba.CashId, p.NationalCode
FROM BillingAccount AS ba
INNER JOIN Admission AS a ON ba.AdmissionId = a.Id
INNER JOIN Patient AS p ON a.PatientID = p.Id
INNER JOIN Locations AS l ON a.LocationID = l.Id
LEFT JOIN Locations AS lp ON l.ParentLocationID = lp.Id
LEFT JOIN Cash AS c ON ba.CashId = c.Id
LEFT JOIN AppUsers AS ui ON ba.InsertedBy = ui.Id
LEFT JOIN AppUsers AS uu ON ba.UpdatedBy = uu.Id;

-- The Quanoria (Hajj pilgrims) exam views read the pilgrims' registration and exam tables, which
-- live in another database and have no entity here: the views keep the view types' columns and
-- return no rows.
CREATE VIEW IF NOT EXISTS ExamView AS
SELECT NULL AS ID, NULL AS KarevanID, NULL AS PassengerCode, NULL AS PassengerTypeID, NULL AS FirstName, NULL AS LastName, NULL AS fathername, NULL AS OldFamily,
       NULL AS MarriageStatus, NULL AS idno, NULL AS BirthDate, NULL AS birthplace, NULL AS JobID, NULL AS EducationID, NULL AS Religion, NULL AS HajCount,
       NULL AS HajTypeID, NULL AS RelationID, NULL AS Sex, NULL AS telcode, NULL AS tel, NULL AS cell, NULL AS Address, NULL AS JobTel, NULL AS JobAddress,
       NULL AS PostalCode, NULL AS RelatedPassengerCode, NULL AS UserID, NULL AS PassengerStepID, NULL AS NationalCode, NULL AS MarjaaID, NULL AS serialno,
       NULL AS email, NULL AS Nationality, NULL AS EsarID, NULL AS Description, NULL AS InsertDateTime, NULL AS persiandate, NULL AS Disease, NULL AS Receptioncode,
       NULL AS KarevanNo, NULL AS ManagerName, NULL AS ManagerFamily, NULL AS City, NULL AS MeccaHouse, NULL AS HotelMecca, NULL AS MedinehHouse,
       NULL AS HotelMedinah, NULL AS RevisionId
WHERE 0;

CREATE VIEW IF NOT EXISTS ExamServiceView AS
SELECT NULL AS LastName, NULL AS FirstName, NULL AS IsEdit, NULL AS NationalCode, NULL AS PassengerId, NULL AS Sys, NULL AS Dis, NULL AS FBS, NULL AS Hb, NULL AS Cr,
       NULL AS CRF, NULL AS DM, NULL AS HyperThyridism, NULL AS HypoThyridism, NULL AS CHF, NULL AS IHD, NULL AS HTN, NULL AS MI, NULL AS Arrhythmia, NULL AS DVT,
       NULL AS CABG, NULL AS DIALYSIS, NULL AS MultipleSclerosis, NULL AS Alzhaimer, NULL AS Dementia, NULL AS CVA, NULL AS TIA, NULL AS Epilepsy, NULL AS Anemia,
       NULL AS Thalassemia, NULL AS Malignancy, NULL AS PTSD, NULL AS PersonalityDisorder, NULL AS MoodDisorder, NULL AS Addiction, NULL AS Cirrhosis,
       NULL AS Hepatits, NULL AS IBS, NULL AS IBD, NULL AS PhysicalDisability, NULL AS Amputation, NULL AS TB, NULL AS SurgeryBackground, NULL AS Descriptions,
       NULL AS HighRisk, NULL AS DietFoodDordinary, NULL AS DietFoodLowFat, NULL AS DietFoodLowSalt, NULL AS DietFootWhiteMeat, NULL AS Blind, NULL AS WheelChair,
       NULL AS HearingAids, NULL AS Cane, NULL AS Ablity, NULL AS Status, NULL AS CommisionResult, NULL AS DoctorCommentForCommission, NULL AS Hyperlipigemia,
       NULL AS COPD, NULL AS Asthma, NULL AS Depresseion, NULL AS Mania, NULL AS TG, NULL AS HbA1C, NULL AS chol, NULL AS PLT, NULL AS bun, NULL AS HBSAg,
       NULL AS OccultBlood, NULL AS MMSE, NULL AS PulseRate, NULL AS Height, NULL AS Weight, NULL AS OCD, NULL AS Psychosis, NULL AS SleepDisorder, NULL AS Anxiety,
       NULL AS OpumTestName, NULL AS SecondOpumTestName, NULL AS OccultBloodName, NULL AS HBSAgName, NULL AS EKGName, NULL AS CXRName, NULL AS KarevanNo,
       NULL AS ManagerName, NULL AS ManagerFamily, NULL AS HotelMedina, NULL AS City, NULL AS HotelMecca
WHERE 0;

CREATE VIEW IF NOT EXISTS ExamDrugView AS
SELECT NULL AS DrugId, NULL AS NationalCode, NULL AS DrugName, NULL AS DosageForm, NULL AS Strengh, NULL AS Dossage, NULL AS LastName, NULL AS FirstName,
       NULL AS KarevanNo, NULL AS ManagerName, NULL AS ManagerFamily, NULL AS HotelMedina, NULL AS City, NULL AS HotelMecca
WHERE 0;

-- SyncDbContext (the central sync database; in PortalDbContext the three Sync*View types with a key
-- are tables, not views). Doctors and services come from the database's base tables.
CREATE VIEW IF NOT EXISTS SyncDoctorsView AS
SELECT Id, LastName, FirstName, BirthDate, NationalCode, RegisterationNo, UserID, DoctorJobId, BankId, FatherName, EducationLevel, Gender, PhoneNumber
FROM BaseDoctors;

CREATE VIEW IF NOT EXISTS SyncMasterServiceView AS
SELECT Id, NationalCode, ServiceName, DisplayServiceName, IsGlobal, GroupCategoryId, SubCategoryId, IsDrug, LatinName, PersianName, GenericCode, DrugForm,
       UserCode, RasaServiceCode, BehdashtCode, IntegratedCode
FROM BaseMasterService;

-- Users, roles, role claims, user roles and location roles are read on SQL Server from the central
-- server's Identity tables, which the sync database here does not hold (BaseUser keeps only the
-- user's Id): these views keep the view types' columns and return no rows.
CREATE VIEW IF NOT EXISTS SyncUsersView AS
SELECT NULL AS Id, NULL AS UserName, NULL AS LastName, NULL AS FirstName, NULL AS NationalCode, NULL AS RegisterationNo, NULL AS BirthDate, NULL AS FatherName,
       NULL AS Bio, NULL AS Code, NULL AS Email, NULL AS NormalizedEmail, NULL AS PhoneNumber, NULL AS Description, NULL AS EducationLevel, NULL AS Gender,
       NULL AS IsFirstLogin, NULL AS ParentLocationId, NULL AS MaritalStatus
WHERE 0;

CREATE VIEW IF NOT EXISTS SyncRolesView AS
SELECT NULL AS Id, NULL AS Description, NULL AS Name, NULL AS NormalizedName WHERE 0;

CREATE VIEW IF NOT EXISTS SyncRoleClaimView AS
SELECT NULL AS Id, NULL AS RoleId, NULL AS ClaimType, NULL AS ClaimValue WHERE 0;

CREATE VIEW IF NOT EXISTS SyncUserRoleView AS
SELECT NULL AS UserId, NULL AS RoleId WHERE 0;

CREATE VIEW IF NOT EXISTS SyncLocationRoleView AS
SELECT NULL AS LocationId, NULL AS RoleID WHERE 0;
